/*
 * Asks for computers by an IP address held as raw bytes, as a payload carried under tag 30 of
 * DrasaVioMessage and routed to VisitGetComputerRequest. ToString renders the address with
 * ByteUtil.ToSafeHexString, and Clone follows the member-wise copy with a SafeClone of the address
 * array.
 */
namespace Melvator.DrasaVio.Protocol
{
    using System;
    using System.Text;
    using ByteUtil = Melvator.Util.ByteUtil;
    using CloneUtil = Melvator.Util.CloneUtil;

    [ProtoBuf.ProtoContract]
    public class DrasaVioGetComputersRequest : IDrasaVioMessageData, ICloneable
    {
        private byte[] ipaddress;

        [ProtoBuf.ProtoMember(1)]
        public byte[] IPAddress
        {
            get
            {
                return this.ipaddress;
            }

            set
            {
                this.ipaddress = value;
            }
        }

        public override string ToString()
        {
            return new StringBuilder("GetComputerRequest [")
                .Append("; IP address=").Append(ByteUtil.ToSafeHexString(this.ipaddress))
                .Append("]").ToString();
        }

        public DrasaVioGetComputersRequest Clone()
        {
            DrasaVioGetComputersRequest result = (DrasaVioGetComputersRequest)this.MemberwiseClone();
            // Right after MemberwiseClone, result.ipaddress still points at this instance's array,
            // so passing it here is the same as passing the original's.
            result.ipaddress = CloneUtil.SafeClone(result.ipaddress);

            return result;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        public void Accept(IMessageVisitor visitor)
        {
            visitor.VisitGetComputerRequest(this);
        }
    }
}
