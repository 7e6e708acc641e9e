/*
 * Returns only a provisioning status for a token provisioning request, as protobuf-net field 1.
 */
using System;
using System.Linq;
using System.Text;
using ProtoBuf;
using Melvator.Util;

namespace Melvator.DrasaVio.Protocol {
    [ProtoContract]
    public class DrasaVioProvisionTokenResponse : IDrasaVioMessageData, ICloneable {
        DrasaVioProvisionStatus     status;

        [ProtoMember(1)]
        public DrasaVioProvisionStatus Status {
            get { return status; }
            set { status = value; }
        }

        public override string ToString() {
            // Labelled DrasaVioProvisionRequest, the same as the other response, so the log text
            // does not identify this type.
            return new StringBuilder("DrasaVioProvisionRequest [")
                .Append("Status=").Append(status)
                .Append("]")
                .ToString();
        }

        /// <summary>
        /// MemberwiseClone is enough, because the only field is an enum.
        /// </summary>
        public DrasaVioProvisionTokenResponse Clone() {
            return (DrasaVioProvisionTokenResponse)MemberwiseClone();
        }

        object ICloneable.Clone() {
            return Clone();
        }

        /// <summary>
        /// As with DrasaVioProvisionTokenRequest, Accept throws NotSupportedException instead of
        /// dispatching, so visiting this type always fails.
        /// </summary>
        public void Accept(IMessageVisitor visitor) {
            throw new NotSupportedException();
        }
    }
}
