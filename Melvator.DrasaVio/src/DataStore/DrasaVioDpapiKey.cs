/*
 * Holds a stored key record for a user in a domain. It has a nullable serial number plus a
 * challenge, its response and an encrypted key, all held as strings. Because every field is a
 * string or a nullable int, Clone uses a shallow MemberwiseClone.
 */
using System;
using System.Text;

namespace Melvator.DrasaVio.DataStore
{
    public class DrasaVioDpapiKey : System.ICloneable
    {
        /// <summary>
        /// Nullable, so a record without a serial number is kept apart from serial 0. Appending a
        /// null int? to a StringBuilder writes nothing.
        /// </summary>
        private int? serialNumber;
        private String challenge;
        private String encryptedKey;
        private String response;
        private String username;
        private String domain;

        public DrasaVioDpapiKey()
        {
        }
        
        public int? SerialNumber
        {
			get { return serialNumber; }
			set { serialNumber = value; }
        }
        
        public String Username
        {
			get { return username; }
			set { username = value; }
        }

        public String Domain
        {
            get { return domain; }
            set { domain = value; }
        }

        public String Challenge
        {
            get { return challenge; }
            set { challenge = value; }
        }

        public String EncryptedKey
        {
            get { return encryptedKey; }
            set { encryptedKey = value; }
        }

        public String Response
        {
            get { return response; }
            set { response = value; }
        }

        public override string ToString()
        {
            // Every field is written as stored, including the encrypted key, and the response
            // field is labelled ChallengeResponse.
            return new StringBuilder("DrasaVioDpapiKey [")
                .Append("SerialNumber=").Append(serialNumber)
                .Append("Username=").Append(username)
                .Append("; Domain=").Append(domain)
                .Append("; Challenge=").Append(challenge)
                .Append("; EncryptedKey=").Append(encryptedKey)
                .Append("; ChallengeResponse=").Append(response)
                .Append("]")
                .ToString();
        }

        public virtual DrasaVioDpapiKey Clone()
        {
            // MemberwiseClone is enough because strings are immutable and int? is a value type, so
            // the copy shares nothing that can change.
            return (DrasaVioDpapiKey) MemberwiseClone();
        }
        
        /// <summary>
        /// The explicit ICloneable member returns the typed copy.
        /// </summary>
        object System.ICloneable.Clone()
        {
            return Clone();
        }
    }
}
