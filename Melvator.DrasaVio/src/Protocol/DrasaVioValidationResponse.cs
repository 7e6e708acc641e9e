/*
 * Reports the result of checking a one-time code. Field 1 holds the status, and optional fields
 * carry the token's private id, the user's name, short and fully qualified domain, UPN and user
 * type. Accept sends it to the visitor's validation-response handler, Clone gives the copy its own
 * privateId array, and ToString writes every field, with the private id in hex.
 */
using System;
using System.Text;
using ProtoBuf;
using Melvator.YubiAuth;

namespace Melvator.DrasaVio.Protocol
{
    [ProtoContract]
    public class DrasaVioValidationResponse : DrasaVioMessageDataBase<DrasaVioValidationResponse>
	{
		private byte[] privateId;
        private String username;
        private String domain;
        private String fqdnDomain;
        private String upn;
        private DrasaVioValidationStatus status;
        private DrasaVioUserType userType;

        /// <summary>
        /// UserType is field 5, while FQDNDomain and UPN take 6 and 7, so a new member needs a
        /// number above 7 or another unused one.
        /// </summary>
        [ProtoMember(1)]
        public DrasaVioValidationStatus Status
        {
            get { return status; }
            set { this.status = value; }
        }

        [ProtoMember(2, IsRequired=false)]
        public byte[] PrivateId
        {
            get { return privateId; }
            set { this.privateId = value; }
        }

        [ProtoMember(3, IsRequired = false)]
        public String Username
        {
            get { return username; }
            set { this.username = value; }
        }

        [ProtoMember(4, IsRequired = false)]
        public String Domain
        {
            get { return domain; }
            set { this.domain = value; }
        }

        [ProtoMember(5, IsRequired = false)]
        public DrasaVioUserType UserType
        {
            get { return userType; }
            set { this.userType = value; }
        }

        [ProtoMember(6, IsRequired = false)]
        public String FQDNDomain
        {
            get { return fqdnDomain; }
            set { this.fqdnDomain = value; }
        }

        [ProtoMember(7, IsRequired = false)]
        public String UPN
        {
            get { return upn; }
            set { this.upn = value; }
        }

        public override DrasaVioValidationResponse Clone()
        {
            // privateId is the only mutable member. The strings and enums can stay as the base
            // copy left them.
            DrasaVioValidationResponse clone = base.Clone();
            clone.privateId = Util.CloneUtil.SafeClone(clone.privateId);
            return clone;
        }

        public override void Accept(IMessageVisitor visitor)
        {
            visitor.VisitValidationResponse(this);
        }

		public override String ToString()
		{
			StringBuilder sb = new StringBuilder();
			// The request writes its code with ModHex, but here the private id is written with
			// Hex.Encode. Null strings add nothing to the output.
			sb.Append(GetType().Name).Append(" [")
                .Append("status=").Append(status)
                .Append("; username=").Append(username)
                .Append("; domain=").Append(domain)
                .Append("; fqdnDomain=").Append(fqdnDomain)
                .Append("; privid=").Append(privateId == null ? "<null>" : Hex.Encode(privateId))
                .Append("; type=").Append(userType)
                .Append("; upn=").Append(upn)
                .Append("]");
			return sb.ToString();
		}
    }
}
