/*
 * Holds the outcome of a hash validation, a status and a domain, as protobuf-net fields 1 and 2,
 * with a logging ToString, a Clone, and visitor dispatch to VisitHashValidationResponse.
 */
using System;
using System.Text;
using ProtoBuf;

namespace Melvator.DrasaVio.Protocol {
    [ProtoContract]
    public class DrasaVioHashValidationResponse : IDrasaVioMessageData, ICloneable {
        DrasaVioHashValidationStatus        status;
        string                                  domain;

        [ProtoMember(1)]
        public DrasaVioHashValidationStatus Status {
            get { return status; }
            set { status = value; }
        }

        [ProtoMember(2)]
        public string Domain {
            get { return domain; }
            set { domain = value; }
        }

        public override string ToString() {
            // Domain is printed as <null> when absent, because a null string passed to
            // StringBuilder.Append would leave the value empty.
            return new StringBuilder("DrasaVioHashValidationResponse [")
                .Append("Status=").Append(status)
                .Append("; Domain=").Append(domain == null ? "<null>" : domain)
                .Append("]")
                .ToString();
        }

        /// <summary>
        /// A plain MemberwiseClone is enough here. The only fields are an enum and an immutable
        /// string, so nothing shared can be altered through the clone.
        /// </summary>
        public DrasaVioHashValidationResponse Clone() {
            return (DrasaVioHashValidationResponse)MemberwiseClone();
        }

        object ICloneable.Clone() {
            return Clone();
        }

        public void Accept(IMessageVisitor visitor) {
            visitor.VisitHashValidationResponse(this);
        }
    }
}
