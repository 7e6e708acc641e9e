/*
 * Asks for the key of a token identified by a public ID, username and domain, serialized through
 * protobuf-net as fields 1 to 3. ToString shows the public ID with ModHex.Encode and the strings
 * as they are. Clone reassigns the ID array from CloneUtil.SafeClone, and Accept routes to
 * VisitKeyRequest.
 */
using System;
using System.Text;
using ProtoBuf;
using Melvator.YubiAuth;
using Melvator.Util;

namespace Melvator.DrasaVio.Protocol {
    [ProtoContract]
    public class DrasaVioKeyRequest : IDrasaVioMessageData, ICloneable {
        byte[]                      publicId;
        string                      username;
        string                      domain;

        /// <summary>
        /// The tag numbers 1 to 3 are the wire identity of these properties, so renumbering one
        /// changes how already encoded requests decode.
        /// </summary>
        [ProtoMember(1)]
        public byte[] PublicId {
            get { return publicId; }
            set { publicId = value; }
        }

        [ProtoMember(2)]
        public string Username {
            get { return username; }
            set { username = value; }
        }

        [ProtoMember(3)]
        public string Domain {
            get { return domain; }
            set { domain = value; }
        }

        public override string ToString() {
            // A null username or domain appends nothing and shows as an empty value, while a null
            // public ID prints <null>.
            return new StringBuilder("DrasaVioKeyRequest [")
                .Append("PublicId=").Append(publicId == null ? "<null>" : ModHex.Encode(publicId))
                .Append("; Username=").Append(username)
                .Append("; Domain=").Append(domain)
                .Append("]")
                .ToString();
        }

        /// <summary>
        /// After MemberwiseClone the clone shares the public ID array with the source, so only that
        /// field is reassigned. The two strings stay shared.
        /// </summary>
        public DrasaVioKeyRequest Clone() {
            var result = (DrasaVioKeyRequest)MemberwiseClone();
            result.publicId = CloneUtil.SafeClone(result.publicId);
            return result;
        }

        object ICloneable.Clone() {
            return Clone();
        }

        public void Accept(IMessageVisitor visitor) {
            visitor.VisitKeyRequest(this);
        }
    }
}
