using System;
using System.Linq;
using System.Text;
using Melvator.Util;

namespace Melvator.DrasaVio.Protocol {
    /// <summary>
    /// Reports the result of an MsChap2 validation: a status, a password hash, an authenticator
    /// response, and two Mppe key arrays for the sending and receiving directions. As with the
    /// matching request, the class has no protobuf-net attributes. ToString renders each array with
    /// ByteUtil.ToSafeHexString, Clone reassigns the four arrays after MemberwiseClone, and Accept
    /// dispatches to VisitMsChap2ValidationResponse.
    /// </summary>
    public class DrasaVioMsChap2ValidationResponse : IDrasaVioMessageData, ICloneable {
        DrasaVioMsChap2ValidationStatus     status;
        byte[]                              passwordHash;
        byte[]                              authenticatorResponse;
        byte[]                              mppeSendingKey;
        byte[]                              mppeReceivingKey;

        public DrasaVioMsChap2ValidationStatus Status {
            get { return status; }
            set { status = value; }
        }

        public byte[] PasswordHash {
            get { return passwordHash; }
            set { passwordHash = value; }
        }

        public byte[] AuthenticatorResponse {
            get { return authenticatorResponse; }
            set { authenticatorResponse = value; }
        }

        public byte[] MppeSendingKey {
            get { return mppeSendingKey; }
            set { mppeSendingKey = value; }
        }

        public byte[] MppeReceivingKey {
            get { return mppeReceivingKey; }
            set { mppeReceivingKey = value; }
        }

        public override string ToString() {
            // Every array, the hash and both Mppe keys included, goes to ByteUtil.ToSafeHexString
            // without a null check here. Unlike the <hidden> markers used by the provision
            // messages, what appears in the text depends wholly on that helper.
            return new StringBuilder("DrasaVioMsChap2ValidationResponse [")
                .Append("Status=").Append(status)
                .Append("; PasswordHash=").Append(ByteUtil.ToSafeHexString(passwordHash))
                .Append("; AuthenticatorResponse=").Append(ByteUtil.ToSafeHexString(authenticatorResponse))
                .Append("; MppeSendingKey=").Append(ByteUtil.ToSafeHexString(mppeSendingKey))
                .Append("; MppeReceivingKey=").Append(ByteUtil.ToSafeHexString(mppeReceivingKey))
                .Append("]")
                .ToString();
        }

        /// <summary>
        /// MemberwiseClone copies the status by value and shares the four arrays. Each array
        /// reference is then reassigned from CloneUtil.SafeClone, so a new array field added later
        /// needs its own line here.
        /// </summary>
        public DrasaVioMsChap2ValidationResponse Clone() {
            var result = (DrasaVioMsChap2ValidationResponse)MemberwiseClone();
            result.passwordHash = CloneUtil.SafeClone(result.passwordHash);
            result.authenticatorResponse = CloneUtil.SafeClone(result.authenticatorResponse);
            result.mppeSendingKey = CloneUtil.SafeClone(result.mppeSendingKey);
            result.mppeReceivingKey = CloneUtil.SafeClone(result.mppeReceivingKey);
            return result;
        }

        object ICloneable.Clone() {
            return Clone();
        }

        public void Accept(IMessageVisitor visitor) {
            visitor.VisitMsChap2ValidationResponse(this);
        }
    }
}
