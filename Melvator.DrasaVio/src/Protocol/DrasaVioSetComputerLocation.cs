/*
 * Reports a computer name together with an IP address held as raw bytes, as a payload under tag 29
 * of DrasaVioMessage routed to VisitSetComputerLocation. ToString shows the name and a
 * ByteUtil.ToSafeHexString rendering of the address. Clone keeps the shared, immutable name and
 * passes the address array through CloneUtil.SafeClone.
 */
namespace Melvator.DrasaVio.Protocol
{
    using System;
    using System.Text;
    using ByteUtil = Melvator.Util.ByteUtil;
    using CloneUtil = Melvator.Util.CloneUtil;

    [ProtoBuf.ProtoContract]
    public class DrasaVioSetComputerLocation : IDrasaVioMessageData, ICloneable
    {
        private byte[] ipaddress;
        private string computername;

        /// <summary>
        /// Tags 1 and 2 fix the wire layout: the address comes first and the name second.
        /// </summary>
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

        [ProtoBuf.ProtoMember(2)]
        public string ComputerName
        {
            get
            {
                return this.computername;
            }

            set
            {
                this.computername = value;
            }
        }

        public override string ToString()
        {
            return new StringBuilder("SetComputerLocation [")
                .Append("ComputerName=").Append(this.computername)
                .Append("; IP address=").Append(ByteUtil.ToSafeHexString(this.ipaddress))
                .Append("]").ToString();
        }

        public DrasaVioSetComputerLocation Clone()
        {
            DrasaVioSetComputerLocation result = (DrasaVioSetComputerLocation)this.MemberwiseClone();
            // Right after MemberwiseClone, result.ipaddress still references the original array,
            // so it is the original's array that is handed to SafeClone.
            result.ipaddress = CloneUtil.SafeClone(result.ipaddress);

            return result;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        public void Accept(IMessageVisitor visitor)
        {
            visitor.VisitSetComputerLocation(this);
        }
    }
}
