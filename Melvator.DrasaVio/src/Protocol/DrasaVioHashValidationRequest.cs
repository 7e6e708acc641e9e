/*
 * Carries a request to check a password hash for a username and domain, with the user type to
 * validate against, as a protobuf-net contract whose four properties are wire fields 1 to 4.
 * ToString prints the hash in hex for logging. Clone gives the copy its own hash array reference.
 * Accept hands the object to the visitor's VisitHashValidationRequest.
 */
using System;
using System.Text;
using ProtoBuf;
using Melvator.YubiAuth;
using Melvator.Util;

namespace Melvator.DrasaVio.Protocol {
    [ProtoContract]
    public class DrasaVioHashValidationRequest : IDrasaVioMessageData, ICloneable {
        byte[]          passwordHash;
        string          username;
        string          domain;
        DrasaVioUserType    validateUserType;

        /// <summary>
        /// Sets the user type to Integrated, so an instance whose ValidateUserType is never
        /// assigned keeps Integrated instead of the enum's zero value.
        /// </summary>
        public DrasaVioHashValidationRequest() {
            validateUserType = DrasaVioUserType.Integrated;
        }

        [ProtoMember(1)]
        public byte[] PasswordHash {
            get { return passwordHash; }
            set { passwordHash = value; }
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

        [ProtoMember(4)]
        public DrasaVioUserType ValidateUserType {
            get { return validateUserType; }
            set { validateUserType = value; }
        }

        /// <summary>
        /// A null username or domain appends nothing, so it shows as an empty value such as
        /// "Username=;". Only the hash prints an explicit &lt;null&gt;.
        /// </summary>
        public override string ToString() {
            return new StringBuilder("DrasaVioHashValidationRequest [")
                .Append("PasswordHash=").Append(passwordHash == null ? "<null>" : Hex.Encode(passwordHash))
                .Append("; Username=").Append(username)
                .Append("; Domain=").Append(domain)
                .Append("; ValidateUserType=").Append(validateUserType)
                .Append("]")
                .ToString();
        }

        /// <summary>
        /// MemberwiseClone leaves both objects pointing at the same hash array, so that one field
        /// is reassigned from CloneUtil.SafeClone. The strings and the enum need no such step,
        /// because strings cannot be changed in place and enums are values.
        /// </summary>
        public DrasaVioHashValidationRequest Clone() {
            var result = (DrasaVioHashValidationRequest)MemberwiseClone();
            result.passwordHash = CloneUtil.SafeClone(result.passwordHash);
            return result;
        }

        object ICloneable.Clone() {
            return Clone();
        }

        public void Accept(IMessageVisitor visitor) {
            visitor.VisitHashValidationRequest(this);
        }
    }
}
