/*
 * Describes one token to provision for a user. It holds the provisioning type and token type, the
 * user's domain and name, and optional fields such as public ID, AES key, challenge-response
 * secret, serial number, Oath secret with interval and drift, descriptive ID, bootstrap operation,
 * an OTP string and a token algorithm. The fifteen properties are protobuf-net tags 1 to 15, with
 * tags 5 onward marked IsRequired=false. ToString masks the key material, and Clone reassigns all
 * four byte arrays. Accept throws NotSupportedException, so this type cannot be dispatched through
 * a visitor.
 */
using System;
using System.Linq;
using System.Text;
using ProtoBuf;
using Melvator.YubiAuth;
using Melvator.Util;

namespace Melvator.DrasaVio.Protocol {
    [ProtoContract]
    public class DrasaVioProvisionTokenRequest : IDrasaVioMessageData, ICloneable {
        DrasaVioProvisionTokenType  provisionType;
        DrasaVioTokenType           tokenType;
        byte[]                      publicId;
        byte[]                      aesKey;
        string                      username;
        string                      domain;
        byte[]                      challengeResponseSecret;
        long                        serialNumber;
        byte[]                      oathSecret;
        string                      descriptiveID;
        DrasaVioBootstrapOperation  bootstrapOperation;
        int?                        oathInterval;
        int?                        oathDrift;
        string                      otp;
        DrasaVioTokenAlgorithm      tokenAlgorithm;

        [ProtoMember(1)]
        public DrasaVioProvisionTokenType ProvisionType {
            get { return provisionType; }
            set { provisionType = value; }
        }

        [ProtoMember(2)]
        public DrasaVioTokenType TokenType {
            get { return tokenType; }
            set { tokenType = value; }
        }

        /// <summary>
        /// Here Domain is tag 3 and Username tag 4, the reverse of DrasaVioProvisionRequest, where
        /// Username is 3 and Domain is 4. The two contracts are therefore not interchangeable on
        /// the wire even for shared fields.
        /// </summary>
        [ProtoMember(3)]
        public string Domain {
            get { return domain; }
            set { domain = value; }
        }

        [ProtoMember(4)]
        public string Username {
            get { return username; }
            set { username = value; }
        }

        [ProtoMember(5, IsRequired=false)]
        public byte[] PublicId {
            get { return publicId; }
            set { publicId = value; }
        }

        [ProtoMember(6, IsRequired=false)]
        public byte[] AesKey {
            get { return aesKey; }
            set { aesKey = value; }
        }

        [ProtoMember(7, IsRequired = false)]
        public byte[] ChallengeResponseSecret {
            get { return challengeResponseSecret; }
            set { challengeResponseSecret = value; }
        }

        /// <summary>
        /// SerialNumber is a long with no null state, so an unset value reads as 0. OathInterval
        /// and OathDrift are int? and can be null.
        /// </summary>
        [ProtoMember(8, IsRequired = false)]
        public long SerialNumber {
            get { return serialNumber; }
            set { serialNumber = value; }
        }

        [ProtoMember(9, IsRequired = false)]
        public byte[] OathSecret {
            get { return oathSecret; }
            set { oathSecret = value; }
        }

        [ProtoMember(10, IsRequired = false)]
        public int? OathInterval {
            get { return oathInterval; }
            set { oathInterval = value; }
        }

        [ProtoMember(11, IsRequired = false)]
        public int? OathDrift {
            get { return oathDrift; }
            set { oathDrift = value; }
        }

        [ProtoMember(12, IsRequired = false)]
        public string DescriptiveID {
            get { return descriptiveID; }
            set { descriptiveID = value; }
        }

        [ProtoMember(13, IsRequired = false)]
        public DrasaVioBootstrapOperation BootstrapOperation {
            get { return bootstrapOperation; }
            set { bootstrapOperation = value; }
        }

        /// <summary>
        /// Otp is a string here and is printed unmasked in ToString. DrasaVioProvisionRequest uses
        /// a byte[] Otp shown through ModHex.Encode.
        /// </summary>
        [ProtoMember(14, IsRequired = false)]
        public string Otp {
            get { return otp; }
            set { otp = value; }
        }
        
        [ProtoMember(15, IsRequired = false)]
        public DrasaVioTokenAlgorithm TokenAlgorithm {
            get { return tokenAlgorithm; }
            set { tokenAlgorithm = value; }
        }

        /// <summary>
        /// The public ID goes through ModHex.Encode, and the AES key, challenge-response secret and
        /// Oath secret show only &lt;hidden&gt; or &lt;null&gt;. Null strings and null int? values
        /// append nothing.
        /// </summary>
        public override string ToString() {
            return new StringBuilder("DrasaVioProvisionTokenRequest [")
                .Append("ProvisionType=").Append(provisionType)
                .Append("; TokenType=").Append(tokenType)
                .Append("; Domain=").Append(domain)
                .Append("; Username=").Append(username)
                .Append("; PublicId=").Append(publicId == null ? "<null>" : ModHex.Encode(publicId))
                .Append("; AesKey=").Append(aesKey == null ? "<null>" : "<hidden>")
                .Append("; ChallengeResponseSecret=").Append(challengeResponseSecret == null ? "<null>" : "<hidden>")
                .Append("; Otp=").Append(otp)
                .Append("; SerialNumber=").Append(serialNumber)
                .Append("; OathSecret=").Append(oathSecret == null ? "<null>" : "<hidden>")
                .Append("; OathInterval=").Append(oathInterval)
                .Append("; OathDrift=").Append(oathDrift)
                .Append("; DescriptiveID=").Append(descriptiveID)
                .Append("; BootstrapOperation=").Append(bootstrapOperation)
                .Append("; TokenAlgorithm=").Append(tokenAlgorithm)
                .Append("]")
                .ToString();
        }

        /// <summary>
        /// After MemberwiseClone the four arrays are shared with the source, so each is reassigned
        /// from CloneUtil.SafeClone. Strings, enums, the long and the nullable ints stay as copied.
        /// </summary>
        public DrasaVioProvisionTokenRequest Clone() {
            var result = (DrasaVioProvisionTokenRequest)MemberwiseClone();
            // This assigns through the PublicId property rather than the field. The setter only
            // stores the value, so the effect equals assigning publicId.
            result.PublicId = CloneUtil.SafeClone(result.publicId);
            result.aesKey = CloneUtil.SafeClone(result.aesKey);
            result.challengeResponseSecret = CloneUtil.SafeClone(result.challengeResponseSecret);
            // This takes the source's oathSecret, which at this point is the same reference result
            // holds, so the outcome matches the other lines.
            result.oathSecret = CloneUtil.SafeClone(oathSecret);
            return result;
        }

        object ICloneable.Clone() {
            return Clone();
        }

        /// <summary>
        /// Throws instead of calling a visitor, and MessageVisitorBase has no Visit method for this
        /// type. Any caller that passes this message to a visitor gets NotSupportedException.
        /// </summary>
        public void Accept(IMessageVisitor visitor) {
            throw new NotSupportedException();
        }
    }
}
