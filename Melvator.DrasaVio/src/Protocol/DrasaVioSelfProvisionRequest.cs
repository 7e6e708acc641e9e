/*
 * Carries a user's request to enrol a token themselves: domain credentials, an optional new
 * password, the token's public and private ids, a protection key and the user type, sent by
 * protobuf-net as fields 1 to 8. Accept sends the message to the visitor's self-provision handler.
 * Clone starts from the base class copy and then passes each byte array through
 * CloneUtil.SafeClone. ToString gives a one-line text form in which the ids appear as hex, while
 * the passwords and the key show only whether they are set.
 */
using ProtoBuf;
using System;
using System.Text;

namespace Melvator.DrasaVio.Protocol
{
    [ProtoContract]
    public class DrasaVioSelfProvisionRequest : DrasaVioMessageDataBase<DrasaVioSelfProvisionRequest>
    {
        private String domain;
        private String username;
        private String password;
        private String newPassword;
        private Byte[] publicId;
        private Byte[] privateId;
        private Byte[] protectionKey;
        private DrasaVioUserType userType;


        /// <summary>
        /// The numbers in ProtoMember are the wire contract that both ends share, so a new member
        /// needs a number not already used here.
        /// </summary>
        [ProtoMember(1)]
        public String Domain
        {
            get { return domain; }
            set { this.domain = value; }
        }

        [ProtoMember(2)]
        public String Username
        {
            get { return username; }
            set { this.username = value; }
        }

        [ProtoMember(3)]
        public String Password
        {
            get { return password; }
            set { this.password = value; }
        }

        [ProtoMember(4)]
        public String NewPassword
        {
            get { return newPassword; }
            set { newPassword = value; }
        }

        [ProtoMember(5)]
        public Byte[] PublicId
        {
            get { return publicId; }
            set { publicId = value; }
        }

        [ProtoMember(6)]
        public Byte[] PrivateId
        {
            get { return privateId; }
            set { privateId = value; }
        }

        [ProtoMember(7)]
        public Byte[] ProtectionKey
        {
            get { return protectionKey; }
            set { this.protectionKey = value; }
        }

        [ProtoMember(8)]
        public DrasaVioUserType UserType
        {
            get { return userType; }
            set { userType = value; }
        }

        public override void Accept(IMessageVisitor visitor)
        {
            visitor.VisitSelfProvisionRequest(this);
        }

        public override DrasaVioSelfProvisionRequest Clone()
        {
            // Strings and the UserType enum are left as the base copy set them, because they are
            // immutable or value types. Only the three byte arrays are reassigned.
            DrasaVioSelfProvisionRequest e = base.Clone();
            e.publicId = Util.CloneUtil.SafeClone(e.publicId);
            e.privateId = Util.CloneUtil.SafeClone(e.privateId);
            e.protectionKey = Util.CloneUtil.SafeClone(e.protectionKey);
            return e;
        }

		public override string ToString()
		{
            // Password, NewPassword and ProtectionKey are reduced to <null> or <hidden>. The ids
            // are written through ByteUtil.ToSafeHexString, and null names go through
            // StringUtil.NullSafe.
            StringBuilder sb = new StringBuilder();
            sb.Append(this.GetType().Name).Append(" [").
                Append("Username=").Append(Util.StringUtil.NullSafe(username)).Append("; ").
                Append("Domain=").Append(Util.StringUtil.NullSafe(domain)).Append("; ").
                Append("Password=").Append(password == null ? "<null>" : "<hidden>").Append("; ").
                Append("NewPassword=").Append(newPassword == null ? "<null>" : "<hidden>").Append("; ").
                Append("PublicId=").Append(Util.ByteUtil.ToSafeHexString(publicId)).Append("; ").
                Append("PrivateId=").Append(Util.ByteUtil.ToSafeHexString(privateId)).Append("; ").
                Append("ProtectionKey=").Append(protectionKey == null ? "<null>" : "<hidden>").Append("; ").
                Append("UserType=").Append(this.userType).
                Append("]");
			return sb.ToString();
		}
    }
}
