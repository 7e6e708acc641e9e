/*
 * Gathers the inputs of an MsChap2 validation: three byte arrays (NT response, authenticator
 * challenge and peer challenge) plus a username, domain and one-time password string. Unlike the
 * protobuf-net messages beside it, the class carries no ProtoContract or ProtoMember attributes,
 * so no wire tags are fixed here. ToString passes each array to ByteUtil.ToSafeHexString, Clone
 * reassigns all three arrays after MemberwiseClone, and Accept calls
 * VisitMsChap2ValidationRequest.
 */
using System;
using System.Linq;
using System.Text;
using Melvator.Util;

namespace Melvator.DrasaVio.Protocol {
    public class DrasaVioMsChap2ValidationRequest : IDrasaVioMessageData, ICloneable {
        byte[]                  peerChallenge;
        byte[]                  ntResponse;
        byte[]                  authenticatorChallenge;
        string                  username;
        string                  domain;
        /// <summary>
        /// The OTP is a string here, not raw bytes as in DrasaVioProvisionRequest.
        /// </summary>
        string                  otp;

        public byte[] NtResponse {
            get { return ntResponse; }
            set { ntResponse = value; }
        }

        public byte[] AuthenticatorChallenge {
            get { return authenticatorChallenge; }
            set { authenticatorChallenge = value; }
        }

        public byte[] PeerChallenge {
            get { return peerChallenge; }
            set { peerChallenge = value; }
        }

        public string Username {
            get { return username; }
            set { username = value; }
        }

        public string Domain {
            get { return domain; }
            set { domain = value; }
        }

        public string Otp {
            get { return otp; }
            set { otp = value; }
        }

        public override string ToString() {
            // The arrays go to ByteUtil.ToSafeHexString with no null check in this method, so the
            // printed form of a null array is up to that helper. The Otp string is appended as is
            // and shows empty when null.
            return new StringBuilder("DrasaVioMsChap2ValidationRequest [")
                .Append("NtResponse=").Append(ByteUtil.ToSafeHexString(ntResponse))
                .Append("; AuthenticatorChallenge=").Append(ByteUtil.ToSafeHexString(authenticatorChallenge))
                .Append("; PeerChallenge=").Append(ByteUtil.ToSafeHexString(peerChallenge))
                .Append("; Username=").Append(username)
                .Append("; Domain=").Append(domain)
                .Append("; Otp=").Append(otp)
                .Append("]")
                .ToString();
        }

        /// <summary>
        /// After MemberwiseClone both objects point at the same three arrays, so each is reassigned
        /// from CloneUtil.SafeClone. Username, domain and otp remain shared, since strings cannot
        /// be changed in place.
        /// </summary>
        public DrasaVioMsChap2ValidationRequest Clone() {
            var result = (DrasaVioMsChap2ValidationRequest)MemberwiseClone();
            result.ntResponse = CloneUtil.SafeClone(result.ntResponse);
            result.authenticatorChallenge = CloneUtil.SafeClone(result.authenticatorChallenge);
            result.peerChallenge = CloneUtil.SafeClone(result.peerChallenge);
            return result;
        }

        object ICloneable.Clone() {
            return Clone();
        }

        public void Accept(IMessageVisitor visitor) {
            visitor.VisitMsChap2ValidationRequest(this);
        }
    }
}
