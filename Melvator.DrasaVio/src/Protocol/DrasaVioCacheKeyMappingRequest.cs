/*
 * Carries a user name, domain, OTP string and public ID hash as one protobuf-net payload, which a
 * DrasaVioMessage holds under tag 27 and which visitors receive through
 * VisitCacheKeyMappingRequest. Cloning goes through DrasaVioMessageDataBase, and its member-wise
 * copy is enough here because every field is an immutable string.
 */
namespace Melvator.DrasaVio.Protocol
{
    using System.Text;

    [ProtoBuf.ProtoContract]
    public class DrasaVioCacheKeyMappingRequest : DrasaVioMessageDataBase<DrasaVioCacheKeyMappingRequest>
    {
        private string username;
        private string domain;
        private string otpstring;
        private string publicIdHashString;

        /// <summary>
        /// Tags 1 to 4 are the field numbers on the wire. Renumbering any of them stops this
        /// message from matching peers that keep the current numbers.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public string Username
        {
            get
            {
                return this.username;
            }

            set
            {
                this.username = value;
            }
        }

        [ProtoBuf.ProtoMember(2)]
        public string Domain
        {
            get
            {
                return this.domain;
            }

            set
            {
                this.domain = value;
            }
        }

        [ProtoBuf.ProtoMember(3)]
        public string OtpString
        {
            get
            {
                return this.otpstring;
            }

            set
            {
                this.otpstring = value;
            }
        }

        [ProtoBuf.ProtoMember(4)]
        public string PublicIdHashString
        {
            get
            {
                return this.publicIdHashString;
            }

            set
            {
                this.publicIdHashString = value;
            }
        }

        public override string ToString()
        {
            return new StringBuilder("DrasaVioCacheKeyMappingRequest [")
                .Append("; Username=").Append(this.username)
                .Append("; Domain=").Append(this.domain)
                .Append("; OtpString=").Append(this.otpstring)
                .Append("; PublicIdHashString=").Append(this.publicIdHashString)
                .Append("]").ToString();
        }

        /// <summary>
        /// Hides rather than overrides the base Clone. A call through a DrasaVioMessageDataBase
        /// reference or through ICloneable therefore runs the base version, and both give the same
        /// member-wise copy.
        /// </summary>
        new public DrasaVioCacheKeyMappingRequest Clone()
        {
            return base.Clone();
        }

        public override void Accept(IMessageVisitor visitor)
        {
            visitor.VisitCacheKeyMappingRequest(this);
        }
    }
}
