/*
 * Answers a computer query with a status and an optional list of name and last-modified pairs,
 * carried under tag 31 of DrasaVioMessage and routed to VisitGetComputerResponse.
 * DrasaVioComputerPair is the list element: a plain protobuf-net contract with no clone or visitor
 * support of its own.
 */
namespace Melvator.DrasaVio.Protocol
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    [ProtoBuf.ProtoContract]
    public class DrasaVioGetComputersResponse : IDrasaVioMessageData, ICloneable
    {
        private DrasaVioGetComputerStatus status;
        private List<DrasaVioComputerPair> computerpairs;

        [ProtoBuf.ProtoMember(1)]
        public DrasaVioGetComputerStatus Status
        {
            get
            {
                return this.status;
            }

            set
            {
                this.status = value;
            }
        }

        /// <summary>
        /// Marked optional on the wire. A null list is tolerated by ToString, which then simply
        /// lists no computers.
        /// </summary>
        [ProtoBuf.ProtoMember(3, IsRequired=false)]
        public List<DrasaVioComputerPair> ComputerPairs
        {
            get
            {
                return this.computerpairs;
            }

            set
            {
                this.computerpairs = value;
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("GetComputerResponse [")
                .Append("Status=").Append(this.status);

            // Null and empty lists give the same text. Two pairs ("a", 5) and ("b", 7) give
            // "GetComputerResponse [Status=<status>; ComputerName=a Modified=5; ComputerName=b
            // Modified=7]".
            if (this.computerpairs != null)
            {
                foreach(DrasaVioComputerPair c in this.computerpairs)
                {
                    sb.Append("; ComputerName=").Append(c.ComputerName).Append(" Modified=").Append(c.LastModified);
                }
            }
            
            sb.Append("]");

            return sb.ToString();
        }

        public DrasaVioGetComputersResponse Clone()
        {
            return (DrasaVioGetComputersResponse)MemberwiseClone();
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        public void Accept(IMessageVisitor visitor)
        {
            visitor.VisitGetComputerResponse(this);
        }
    }

    [ProtoBuf.ProtoContract]
    public class DrasaVioComputerPair
    {
        private long lastmodified;
        private string computername;

        /// <summary>
        /// protobuf-net builds list elements through this parameterless constructor before setting
        /// LastModified and ComputerName from the wire.
        /// </summary>
        public DrasaVioComputerPair()
        {            
        }
        
        /// <summary>
        /// Builds entries in code. The argument order is name first and last-modified value second,
        /// the reverse of the field tags.
        /// </summary>
        public DrasaVioComputerPair(string computername, long lastmodified)
        {
            this.lastmodified = lastmodified;
            this.computername = computername;
        }
        
        [ProtoBuf.ProtoMember(1, IsRequired=false)]
        public long LastModified
        {
            get
            {
                return lastmodified;
            }

            set
            {
                lastmodified = value;
            }
        }        
                
        [ProtoBuf.ProtoMember(2, IsRequired=false)]
        public string ComputerName
        {
            get
            {
                return computername;
            }

            set
            {
                computername = value;
            }
        }              
   }
}
