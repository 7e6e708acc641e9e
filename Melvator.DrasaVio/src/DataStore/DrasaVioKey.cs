/*
 * Holds the stored record for one token as plain properties: its identifiers, secret material,
 * counters, owner and replay details. The indexer keyed by Fields lets callers read or write any
 * single field generically. On that path the two enum fields travel as int? and the replay IP
 * travels as the string from Hex.Encode of its address bytes, with the setter reversing each
 * conversion. Properties marked XmlIgnore are left out when XmlSerializer writes the object, as in
 * the export bucket. Clone gives a copy that shares no IPAddress with the original, and Dispose
 * zeroes the counter and timestamp.
 */
using System.Net;
using System.Text;
using System.Xml.Serialization;
using Melvator.YubiAuth;

namespace Melvator.DrasaVio.DataStore 
{
	/// <summary>
	/// Manages a Yubikey's AES key.
	/// 
	/// A plain object for storing client and yubikey information, along with some convenient accessors.
	/// </summary>
	public class DrasaVioKey : System.IDisposable, System.ICloneable 
	{
        /// <summary>
        /// Each member below is a distinct single bit, so values combine with | into a set such as
        /// the one RequestedFields holds. The indexer, by contrast, accepts one bit at a time and
        /// throws for None or any combined value.
        /// </summary>
        [System.Flags]
        public enum Fields : uint
        {
            None = 0,
            AesKey = 1 << 0,
            OtpCounter = 1 << 1,
            Username = 1 << 2,
            Domain = 1 << 3,
            Timestamp = 1 << 4,
            PublicId = 1 << 5,
            SecretId = 1 << 6,
            PublicIdReadable = 1 << 7,
            ChallengeSecret = 1 << 8,
            SerialNumber = 1 << 9,
            OathSecret = 1 << 10,
            OathInterval = 1 << 11,
            OathDrift = 1 << 12,
            DescriptiveID = 1 << 13,
            CounterUpdateTimestamp = 1 << 14,
			TokenType = 1 << 15,
			LastValidOtp = 1 << 16,
			LastModified = 1 << 17,
            TokenAlgorithm = 1 << 18,
			LastReplayOpenSourceSymbolic = 1 << 19,
			LastReplayOpenSourceIP = 1 << 20,
            WhenCreated = 1 << 21,
            
            /// <summary>
            /// AllNormal is every bit except 0x40 and 0x80, that is, all fields but SecretId (1
            /// &lt;&lt; 6) and PublicIdReadable (1 &lt;&lt; 7). All sets every bit, including bits
            /// with no named field.
            /// </summary>
            AllNormal = 0xffffff3f,
            All = 0xFFFFFFFF
        }

		/// <summary>
		/// Members after None take implicit values 1 to 6 in declaration order. Since the indexer
		/// hands TokenType out as an int, inserting or reordering a member changes the number that
		/// stands for each later type.
		/// </summary>
		public enum TokenTypes
		{
			None = 0,
			YubiKeyOTP,
			LocalOath,
			OktaOTP,
			OfflineOath,
            RecoveryOath,
            OathTimeSynced
		}

        /// <summary>
        /// Values are explicit, so the int form the indexer uses for TokenAlgorithm stays fixed if
        /// members are reordered.
        /// </summary>
        public enum TokenAlgorithmType
        {
            None = 0,
            SHA1 = 1,
            SHA256 = 2
        }

        private Fields requestedFields;

        private string publicId;
        private string publicIdReadable;
		private string aesKey;

		private string oathSecret;

        /// <summary>
        /// Nullable ints here and below distinguish a value never set (null) from zero; Dispose
        /// writes 0, not null, into the counter and timestamp.
        /// </summary>
        private int? otpCounter;
        private int? timestamp;
		private string username;
		private string domain;
		private string secretId;

        /// <summary>
        /// Plain DateTime fields hold DateTime.MinValue rather than null when never set.
        /// </summary>
        private System.DateTime lastModified;

		private string challengeSecret;
		private int? serialNumber;
		private int? oathInterval;
        private int? oathDrift;

        private string descriptiveID;
        
        System.DateTime counterUpdateTimestamp;

		private TokenTypes? tokenType;
		
		private string lastValidOtp;

        private TokenAlgorithmType? tokenAlgorithm;

		private string lastReplayOpenSourceSymbolic;
		private IPAddress lastReplayOpenSourceIP;

        private System.DateTime whenCreated;

        /// <summary>
        /// Holds whatever set of Fields bits a caller assigns; nothing in this class reads it. Like
        /// every XmlIgnore property here, it is left out of XmlSerializer output and so is not
        /// written by an export.
        /// </summary>
        [XmlIgnore]
        public Fields RequestedFields
        {
			get { return requestedFields; }
			set { requestedFields = value; }
        }

        public string PublicId
        {
            get { return publicId; }
            set { publicId = value; }
        }

		public string PublicIdReadable
		{
			get { return publicIdReadable; }
			set { publicIdReadable = value; }
		}
		
		public string AesKey
		{
			get { return aesKey; }
			set { aesKey = value; }
		}

		public string OathSecret
		{
			get { return oathSecret; }
			set { oathSecret = value; }
		}

		public int? OtpCounter
		{
			get { return otpCounter; }
			set { otpCounter = value; }
		}

		public int? Timestamp
		{
			get { return timestamp; }
			set { timestamp = value; }
		}

		public string Username
		{
			get { return username; }
			set { username = value; }
		}

		public string Domain
		{
			get { return domain; }
			set { domain = value; }
		}

		public string SecretId
		{
			get { return secretId; }
			set { secretId = value; }
		}

		public string ChallengeSecret
		{
			get { return challengeSecret; }
			set { challengeSecret = value; }
		}

		public int? SerialNumber
		{
			get { return serialNumber; }
			set { serialNumber = value; }
		}

		public int? OathInterval
		{
			get { return oathInterval; }
			set { oathInterval = value; }
		}

        public int? OathDrift
        {
            get { return oathDrift; }
            set { oathDrift = value; }
        }
        
        public string DescriptiveID
        {
            get
            {
                return descriptiveID;
            }
            set
            {
                descriptiveID = value;
            }
        }

        /// <summary>
        /// Returns the time the token was last used.  Useful for administration and whatnot.
        /// </summary>
        [XmlIgnore]
        public System.DateTime LastModified
        {
            get { return lastModified; }
            set { lastModified = value; }
        }

        public System.DateTime CounterUpdateTimestamp
        {
            get { return counterUpdateTimestamp; }
            set { counterUpdateTimestamp = value; }
        }

		public TokenTypes? TokenType
		{
			get { return tokenType; }
			set { tokenType = value; }
		}

		/// <summary>
		/// The last successful OTP received from this token
		/// </summary>
		[XmlIgnore]
		public string LastValidOtp
		{
			get { return lastValidOtp; }
			set { lastValidOtp = value; }
		}

        public TokenAlgorithmType? TokenAlgorithm
        {
            get { return tokenAlgorithm; }
            set { tokenAlgorithm = value; }
        }

		/// <summary>
		/// String representation of the source which submitted the last known spoofed token
		/// </summary>
		[XmlIgnore]
		public string LastReplayOpenSourceSymbolic
		{
			get { return lastReplayOpenSourceSymbolic; }
			set { lastReplayOpenSourceSymbolic = value; }
		}

		/// <summary>
		/// The source IP of the spoofed token.
		/// </summary>
		[XmlIgnore]
		public IPAddress LastReplayOpenSourceIP
		{
			get { return lastReplayOpenSourceIP; }
			set { lastReplayOpenSourceIP = value; }
		}

        [XmlIgnore]
        public System.DateTime WhenCreated
        {
            get { return whenCreated; }
            set { whenCreated = value; }
        }

        /// <summary>
        /// Reads or writes exactly one field, picked by a single Fields bit. The getter boxes value
        /// types, so OtpCounter comes back as a boxed int or null. It converts TokenType and
        /// TokenAlgorithm to int? so callers see numbers; for example, TokenTypes.LocalOath reads
        /// as 2.
        /// </summary>
        public object this[Fields field]
        {
            get
            {
                switch (field)
                {
                    case Fields.AesKey: return AesKey;
                    case Fields.OathSecret: return oathSecret;
                    case Fields.OtpCounter: return OtpCounter;
                    case Fields.Timestamp: return Timestamp;
                    case Fields.Username: return Username;
                    case Fields.Domain: return Domain;
                    case Fields.PublicId: return PublicId;
                    case Fields.PublicIdReadable: return PublicIdReadable;
                    case Fields.SecretId: return SecretId;
                    case Fields.ChallengeSecret: return ChallengeSecret;
                    case Fields.SerialNumber: return SerialNumber;
                    case Fields.OathInterval: return OathInterval;
                    case Fields.OathDrift: return OathDrift;
                    case Fields.DescriptiveID: return DescriptiveID;
                    case Fields.CounterUpdateTimestamp: return CounterUpdateTimestamp;
                    case Fields.TokenType: return TokenType == null ? null : (int?) TokenType;
                    case Fields.LastValidOtp: return LastValidOtp;
                    case Fields.LastModified: return LastModified;
                    case Fields.WhenCreated: return whenCreated;
                    case Fields.TokenAlgorithm: return TokenAlgorithm == null ? null : (int?)TokenAlgorithm;
					case Fields.LastReplayOpenSourceSymbolic: return LastReplayOpenSourceSymbolic;
					// The address travels as the string from Hex.Encode of its raw bytes, 4 bytes
					// for IPv4 or 16 for IPv6; a null address gives null.
					case Fields.LastReplayOpenSourceIP: return LastReplayOpenSourceIP == null ? null : Hex.Encode(LastReplayOpenSourceIP.GetAddressBytes());

                    // None, the AllNormal and All masks and any combination of bits land here.
                    default:
                        throw new System.ArgumentOutOfRangeException(field.ToString());
                }
            }

            // The setter unboxes, so the value must already have the runtime type the field
            // expects: a boxed long for OtpCounter, or a string for a DateTime field, throws
            // InvalidCastException. Null for any DateTime field throws NullReferenceException,
            // while null clears the string and nullable fields.
            set
            {
                switch (field)
                {
                    case Fields.AesKey: AesKey = (string) value; return;
                    case Fields.OathSecret: oathSecret = (string) value; return;
                    case Fields.OtpCounter: OtpCounter = (int?) value; return;
                    case Fields.Timestamp: Timestamp = (int?) value; return;
                    case Fields.Username: Username = (string) value; return;
                    case Fields.Domain: Domain = (string) value; return;
                    case Fields.PublicId: PublicId = (string) value; return;
                    case Fields.PublicIdReadable: PublicIdReadable = (string) value; return;
                    case Fields.SecretId: SecretId = (string) value; return;
                    case Fields.ChallengeSecret: ChallengeSecret = (string) value; return;
                    case Fields.SerialNumber: SerialNumber = (int?) value; return;
                    case Fields.OathInterval: OathInterval = (int?) value; return;
                    case Fields.OathDrift: OathDrift = (int?) value; return;
                    case Fields.DescriptiveID: DescriptiveID = (string) value; return;
                    case Fields.CounterUpdateTimestamp: CounterUpdateTimestamp = (System.DateTime) value; return;
                    // Unboxes to int? first and then converts to the enum without a range check,
                    // so any int is accepted; for example, 99 becomes an unnamed TokenTypes value.
                    case Fields.TokenType: TokenType = (TokenTypes?) (int?) value; return;
                    case Fields.LastValidOtp: LastValidOtp = (string) value; return;
                    case Fields.LastModified: LastModified = (System.DateTime) value; return;
                    case Fields.TokenAlgorithm: TokenAlgorithm = (TokenAlgorithmType?) (int?) value; return;
					case Fields.LastReplayOpenSourceSymbolic: LastReplayOpenSourceSymbolic = (string) value; return;
					// Accepts the hex string the getter produces. The IPAddress constructor throws
					// ArgumentException unless the decoded bytes number 4 or 16.
					case Fields.LastReplayOpenSourceIP: LastReplayOpenSourceIP = value == null ? null : new IPAddress(Hex.Decode((string)value)); return;
                    case Fields.WhenCreated: whenCreated = (System.DateTime) value; return;
                    default:
                        throw new System.ArgumentOutOfRangeException(field.ToString());
                }
            }
        }

		
        /// <summary>
        /// Returns a string representation of the key
        /// </summary>
        /// <returns>A human readable string representation of the object</returns>
        public override string ToString()
        {
            // Lists the stored fields, secret strings included, with null values appended as empty
            // text. RequestedFields, LastModified and WhenCreated are not part of the output.
            return new StringBuilder("DrasaVioKey [")
                .Append("PublicId=").Append(publicId)
                .Append("; PublicIdReadable=").Append(publicIdReadable)
                .Append("; AesKey=").Append(aesKey)
                .Append("; OathSecret=").Append(oathSecret)
                .Append("; OtpCounter=").Append(otpCounter)
                .Append("; Timestamp=").Append(timestamp)
                .Append("; Username=").Append(username)
                .Append("; Domain=").Append(domain)
                .Append("; SecretId=").Append(secretId)
                .Append("; ChallengeSecret=").Append(challengeSecret)
                .Append("; SerialNumber=").Append(serialNumber)
                .Append("; OathInterval=").Append(oathInterval)
                .Append("; OathDrift=").Append(oathDrift)
                .Append("; DescriptiveID=").Append(descriptiveID)
                .Append("; CounterUpdateTimeStamp=").Append(counterUpdateTimestamp)
                .Append("; TokenType=").Append(tokenType)
				.Append("; LastValidOtp=").Append(lastValidOtp)
                .Append("; TokenAlgorithm=").Append(tokenAlgorithm)
				.Append("; LastReplayOpenSourceSymbolic=").Append(lastReplayOpenSourceSymbolic)
				.Append("; LastReplayOpenSourceIP=").Append(lastReplayOpenSourceIP == null ? "" : lastReplayOpenSourceIP.ToString())
                .Append("]")
                .ToString();
        }

		/// <summary>
		/// Strings in the copy share the original's instances, which is harmless since strings
		/// cannot change. Nullable and DateTime fields are copied by value.
		/// </summary>
		public virtual DrasaVioKey Clone()
		{
			var clone = (DrasaVioKey)this.MemberwiseClone();
			// need to clone the ipaddress object too, since it is not immutable, and is referenced rather than copied by memberwise clone.
			if( clone.lastReplayOpenSourceIP != null)
			{
                clone.lastReplayOpenSourceIP = new IPAddress(lastReplayOpenSourceIP.GetAddressBytes());
			}

			return clone;
		}

	    /// <summary>
	    /// Explicit interface form for callers holding an ICloneable. It returns the typed Clone,
	    /// so an override in a subclass is used here too.
	    /// </summary>
	    object System.ICloneable.Clone()
	    {
		    return Clone();
	    }
				
		/// <summary>
		/// Resets the otp counter and timestamp of the key.
		/// </summary>
		public void Dispose()
		{
			// Only these two fields change; the secrets and all other fields keep their values,
			// and the object stays usable afterwards.
			otpCounter = 0;
			timestamp = 0;
		}
	}

}
