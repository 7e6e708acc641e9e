/*
 * Holds a stored PIN record for a user in a domain: the PIN's hash and an optional length. It also
 * gives a one-line text form and a shallow copy through ICloneable.
 */
using System;
using System.Text;

namespace Melvator.DrasaVio.DataStore
{
    public class DrasaVioUserPin : System.ICloneable
    {
        private String username;
        private String domain;
        private String hash;
        /// <summary>
        /// Nullable, so an unknown length is kept apart from 0. length.ToString() gives empty text
        /// when no value is set, so ToString prints nothing after "Length=".
        /// </summary>
        private int? length;

        public DrasaVioUserPin()
        {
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

        public String Hash
        {
            get { return hash; }
            set { hash = value; }
        }
    
        public int? Length {
            get { return length; }
            set { length = value; }
        }

        public override string ToString()
        {
            return new StringBuilder("DrasaVioUserPin [")
                .Append("Username=").Append(username)
                .Append("; Domain=").Append(domain)
                .Append("; Hash=").Append(hash)
                .Append("; Length=").Append(length.ToString())
                .Append("]")
                .ToString();
        }

        public virtual DrasaVioUserPin Clone()
        {
            return (DrasaVioUserPin) MemberwiseClone();
        }
        
        /// <summary>
        /// The explicit ICloneable member returns the typed Clone, so callers using the interface
        /// get the same object.
        /// </summary>
        object System.ICloneable.Clone()
        {
            return Clone();
        }
    }
}
