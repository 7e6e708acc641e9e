/*
 * Wraps a serialized DrasaVioMessage as opaque bytes, together with the HMAC computed over those
 * bytes and the algorithm name. SecureDrasaVioProtocol.WriteMessage fills it from an HMACSHA256
 * pass and sends it under tag 16 of an outer DrasaVioMessage. ReadMessage accepts only the
 * algorithm name "sha256", in any case, and a non-empty HMAC. It checks the HMAC against the bytes
 * and then deserializes them.
 */
namespace Melvator.DrasaVio.Protocol
{
    using System.Text;
    using ByteUtil = Melvator.Util.ByteUtil;
    using CloneUtil = Melvator.Util.CloneUtil;

    [ProtoBuf.ProtoContract]
    public class DrasaVioSecureMessage : DrasaVioMessageDataBase<DrasaVioSecureMessage>
    {
        private byte[] protectedMessage;
        private byte[] hmac;
        private string hmacAlgorithm;

        [ProtoBuf.ProtoMember(1)]
        public string HMACAlgorithm
        {
            get
            {
                return this.hmacAlgorithm;
            }

            set
            {
                this.hmacAlgorithm = value;
            }
        }

        [ProtoBuf.ProtoMember(2)]
        public byte[] HMAC
        {
            get
            {
                return this.hmac;
            }

            set
            {
                this.hmac = value;
            }
        }

        /// <summary>
        /// The protected bytes use tag 512, apart from tags 1 and 2. Peers must use the same number
        /// to find the payload.
        /// </summary>
        [ProtoBuf.ProtoMember(512)]
        public byte[] ProtectedMessage
        {
            get
            {
                return this.protectedMessage;
            }

            set
            {
                this.protectedMessage = value;
            }
        }

        public override void Accept(IMessageVisitor visitor)
        {
            visitor.VisitSecureMessage(this);
        }

        /// <summary>
        /// Starts from the base member-wise copy, then replaces both arrays with SafeClone results
        /// of this instance's arrays. The algorithm string stays shared because it is immutable.
        /// </summary>
        public override DrasaVioSecureMessage Clone()
        {
            DrasaVioSecureMessage result = base.Clone();
            result.protectedMessage = CloneUtil.SafeClone(this.protectedMessage);
            result.hmac = CloneUtil.SafeClone(this.hmac);
            
            return result;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("DrasaVioSecureMessage [")
              .Append("HMACAlgorithm=")
              .Append(this.hmacAlgorithm)
              .Append("; HMAC=")
              .Append(ByteUtil.ToSafeHexString(this.hmac))
              .Append("; Message=")
              .Append(ByteUtil.ToSafeHexString(this.protectedMessage))
              .Append("]");

            return sb.ToString();
        }
    }
}
