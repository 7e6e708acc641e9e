/*
 * Returns a key status and an AES key as protobuf-net fields 1 and 2. ToString never prints the
 * key bytes, Clone reassigns the shared key array from CloneUtil.SafeClone, and Accept dispatches
 * to VisitKeyResponse.
 */
using System;
using System.Text;
using ProtoBuf;
using Melvator.YubiAuth;
using Melvator.Util;

namespace Melvator.DrasaVio.Protocol {
    [ProtoContract]
    public class DrasaVioKeyResponse : IDrasaVioMessageData, ICloneable {
        DrasaVioKeyStatus                           status;
        byte[]                                      aesKey;

        [ProtoMember(1)]
        public DrasaVioKeyStatus Status {
            get { return status; }
            set { status = value; }
        }

        [ProtoMember(2)]
        public byte[] AesKey {
            get { return aesKey; }
            set { aesKey = value; }
        }

        public override string ToString() {
            // Only the key's presence is logged: a set key appears as <hidden> and a missing one
            // as <null>, whatever its length.
            return new StringBuilder("DrasaVioKeyResponse [")
                .Append("Status=").Append(status)
                .Append("; AesKey=").Append(aesKey == null ? "<null>" : "<hidden>")
                .Append("]")
                .ToString();
        }

        /// <summary>
        /// The status is an enum copied by value, so the key array is the one field reassigned
        /// after MemberwiseClone.
        /// </summary>
        public DrasaVioKeyResponse Clone() {
            var result = (DrasaVioKeyResponse)MemberwiseClone();
            result.aesKey = CloneUtil.SafeClone(result.aesKey);
            return result;
        }

        object ICloneable.Clone() {
            return Clone();
        }

        public void Accept(IMessageVisitor visitor) {
            visitor.VisitKeyResponse(this);
        }
    }
}
