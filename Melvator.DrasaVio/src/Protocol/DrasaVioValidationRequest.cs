/*
 * Carries a one-time code to be checked. The code can come as bytes or as text, together with a
 * protection key, a validation strategy, the source's name and IP bytes, an optional list of token
 * types the check is limited to, and a logon level. It is sent by protobuf-net as fields 1 to 8
 * and passed to the visitor's validation-request handler. Clone gives the copy its own arrays and
 * list, and ToString writes the code in ModHex while hiding the key.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;
using Melvator.YubiAuth;

namespace Melvator.DrasaVio.Protocol
{
    [ProtoContract]
    public class DrasaVioValidationRequest : DrasaVioMessageDataBase<DrasaVioValidationRequest>
	{
		/// <summary>
		/// The text form is field 5 and the byte form is field 1. Neither is required, so a request
		/// may carry either one or both.
		/// </summary>
		private String otpstring;
        private byte[] otp;
        private byte[] aesProtectionKey;
        private DrasaVioValidationStrategy strategy;
        private String source;
        private Byte[] sourceIp;
        /// <summary>
        /// Null means no restriction was sent. ToString prints the group only for a non-null list,
        /// so an empty list prints "(" followed directly by ")".
        /// </summary>
        private List<DrasaVioTokenType> restrictToTokenTypes;
        private DrasaVioLogonLevel logonLevel;

        [ProtoMember(1, IsRequired=false)]
        public Byte[] Otp
        {
            get { return otp; }
            set { this.otp = value; }
        }

        [ProtoMember(2, IsRequired = false)]
        public Byte[] AesProtectionKey
        {
            get { return aesProtectionKey; }
            set { this.aesProtectionKey = value; }
        }

        [ProtoMember(3, IsRequired = false)]
        public DrasaVioValidationStrategy Strategy
        {
            get { return strategy; }
            set { this.strategy = value; }
        }

        [ProtoMember(4, IsRequired = false)]
        public String Source
        {
            get { return source; }
            set { this.source = value; }
        }

        [ProtoMember(5, IsRequired = false)]
        public String OtpString
        {
            get { return otpstring; }
            set { this.otpstring = value; }
        }

        [ProtoMember(6, IsRequired = false)]
        public Byte[] SourceIP
        {
            get { return sourceIp; }
            set { this.sourceIp = value; }
        }

        [ProtoMember(7, IsRequired = false)]
        public List<DrasaVioTokenType> RestrictToTokenTypes
        {
            get { return restrictToTokenTypes; }
            set { this.restrictToTokenTypes = value; }
        }

        [ProtoMember(8, IsRequired = false)]
        public DrasaVioLogonLevel LogonLevel
        {
            get { return logonLevel; }
            set { this.logonLevel = value; }
        }

		public override DrasaVioValidationRequest Clone()
		{
			// After the base copy, the four mutable members are replaced by copies of this
			// instance's fields. SafeCloneEnumList copies the list of enum values.
			DrasaVioValidationRequest clone = base.Clone();
            clone.otp = Util.CloneUtil.SafeClone(otp);
            clone.aesProtectionKey = Util.CloneUtil.SafeClone(aesProtectionKey);
            clone.restrictToTokenTypes = Util.CloneUtil.SafeCloneEnumList(restrictToTokenTypes);
            clone.sourceIp = Util.CloneUtil.SafeClone(sourceIp);
			return clone;
		}

        public override void Accept(IMessageVisitor visitor)
        {
            visitor.VisitValidationRequest(this);
        }

		public override String ToString()
		{
			StringBuilder sb = new StringBuilder();
			// StringBuilder.Append writes nothing for null strings such as source or otpstring,
			// while otp and aesProtectionKey print <null> explicitly.
			sb.Append(GetType().Name)
                .Append(" [otp=").Append(otp == null ? "<null>" : ModHex.Encode(otp))
                .Append("; aes=").Append(aesProtectionKey == null ? "<null>" : "<hidden>")
                .Append("; strategy=").Append(strategy)
                .Append("; source=").Append(source)
                .Append("; sourceip=").Append(Util.ByteUtil.ToSafeHexString(sourceIp))
                .Append("; otpstring=").Append(otpstring)
                .Append("; logonLevel=").Append(logonLevel)
                ;
            if (restrictToTokenTypes != null)
            {
                sb.Append("; restrict to token types(");
                // Each type is followed by ", ". For example, the list [A, B] prints "; restrict
                // to token types(A, B, )".
                foreach (DrasaVioTokenType x in restrictToTokenTypes)
                {
                    sb.Append(x).Append(", ");
                }
                sb.Append(")");
            }
            sb.Append("]");
			return sb.ToString();
		}
    }
}
