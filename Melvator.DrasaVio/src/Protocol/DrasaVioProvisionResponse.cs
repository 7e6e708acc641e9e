/*
 * Answers a provisioning request with a status, optional error bytes and a private ID, as
 * protobuf-net fields 1 to 3. ToString shows both arrays in hex through Hex.Encode. Clone
 * reassigns both arrays from CloneUtil.SafeClone after MemberwiseClone, and Accept dispatches to
 * VisitProvisionResponse.
 */
using System;
using System.Linq;
using System.Text;
using ProtoBuf;
using Melvator.YubiAuth;
using Melvator.Util;

namespace Melvator.DrasaVio.Protocol {
    [ProtoContract]
    public class DrasaVioProvisionResponse : IDrasaVioMessageData, ICloneable {
        DrasaVioProvisionStatus     status;
        byte[]                        errorData;
        byte[]                        privateId;

        /// <summary>
        /// The tags 1 to 3 fix the wire layout, so changing one breaks decoding of responses
        /// already encoded with the old numbers.
        /// </summary>
        [ProtoMember(1)]
        public DrasaVioProvisionStatus Status {
            get { return status; }
            set { status = value; }
        }

        [ProtoMember(2)]
        public byte[] ErrorData {
            get { return errorData; }
            set { errorData = value; }
        }

        [ProtoMember(3)]
        public byte[] PrivateId {
            get { return privateId; }
            set { privateId = value; }
        }

        /// <summary>
        /// The private ID is printed as full hex under the short key privid, as are the error
        /// bytes. Each shows &lt;null&gt; when absent.
        /// </summary>
        public override string ToString() {
            // The label says DrasaVioProvisionRequest even though this is the response type, so
            // log lines for the two types look alike.
            return new StringBuilder("DrasaVioProvisionRequest [")
                .Append("Status=").Append(status)
                .Append("; ErrorData=").Append(errorData == null ? "<null>" : Hex.Encode(errorData))
                .Append("; privid=").Append(privateId == null ? "<null>" : Hex.Encode(privateId))
                .Append("]")
                .ToString();
        }

        /// <summary>
        /// Status is an enum copied by MemberwiseClone, so the two arrays are the only fields that
        /// need reassigning.
        /// </summary>
        public DrasaVioProvisionResponse Clone() {
            var result = (DrasaVioProvisionResponse)MemberwiseClone();
            result.errorData = CloneUtil.SafeClone(result.errorData);
            result.privateId = CloneUtil.SafeClone(result.privateId);
            return result;
        }

        object ICloneable.Clone() {
            return Clone();
        }

        public void Accept(IMessageVisitor visitor) {
            visitor.VisitProvisionResponse(this);
        }
    }
}
