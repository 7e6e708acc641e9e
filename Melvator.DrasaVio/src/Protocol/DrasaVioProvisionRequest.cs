/*
 * Carries the data to provision or update a token for a user. This covers token identity (public
 * ID, serial number, token type, descriptive ID), key material (AES key, challenge-response
 * secret, Oath secret with optional interval and drift), two protection keys, an OTP and a
 * password hash, plus a sub-type and a bootstrap operation. All seventeen properties are
 * protobuf-net members with tags 1 to 17; tags 10 onward carry IsRequired=false. ToString builds a
 * log summary, Clone reassigns all eight byte arrays from CloneUtil.SafeClone, and Accept
 * dispatches to VisitProvisionRequest.
 */
using System;
using System.Linq;
using System.Text;
using ProtoBuf;
using Melvator.YubiAuth;
using Melvator.Util;

namespace Melvator.DrasaVio.Protocol {
    [ProtoContract]
    public class DrasaVioProvisionRequest : IDrasaVioMessageData, ICloneable {
        byte[]                        publicId;
        byte[]                        aesKey;
        string                        username;
        string                        domain;
        byte[]                        aesProtectionKey;
        byte[]                        updateAesProtectionKey;
        byte[]                        otp;
        byte[]                        passwordHash;
        DrasaVioProvisionSubType      subType;
        byte[]                        challengeResponseSecret;
        /// <summary>
        /// This is a plain long with no null state, so an unset serial number reads and prints as
        /// 0. OathInterval and OathDrift are int?, so "not given" (null) stays distinct from 0.
        /// </summary>
        long                          serialNumber;
        byte[]                        oathSecret;
        string                        descriptiveID;
        DrasaVioTokenType             tokenType;
        DrasaVioBootstrapOperation    bootstrapOperation;
        int?                          oathInterval;
        int?                          oathDrift;

        /// <summary>
        /// Tags, not declaration order, identify each property on the wire, and the two orders
        /// differ. For example, UpdateAesProtectionKey is tag 7 but Otp is tag 6, and DescriptiveID
        /// is tag 15 while TokenType is 13. Renumbering or reusing a tag changes what existing
        /// encoded requests decode into.
        /// </summary>
        [ProtoMember(1)]
        public byte[] PublicId {
            get { return publicId; }
            set { publicId = value; }
        }

        [ProtoMember(2)]
        public byte[] AesKey {
            get { return aesKey; }
            set { aesKey = value; }
        }

        [ProtoMember(3)]
        public string Username {
            get { return username; }
            set { username = value; }
        }

        [ProtoMember(4)]
        public string Domain {
            get { return domain; }
            set { domain = value; }
        }

        [ProtoMember(5)]
        public byte[] AesProtectionKey {
            get { return aesProtectionKey; }
            set { aesProtectionKey = value; }
        }

        /// <summary>
        /// Otp is raw bytes in this message and ToString shows it with ModHex.Encode. The Otp in
        /// DrasaVioProvisionTokenRequest is a plain string.
        /// </summary>
        [ProtoMember(6)]
        public byte[] Otp {
            get { return otp; }
            set { otp = value; }
        }

        [ProtoMember(7)]
        public byte[] UpdateAesProtectionKey {
            get { return updateAesProtectionKey; }
            set { updateAesProtectionKey = value; }
        }

        [ProtoMember(8)]
        public byte[] PasswordHash {
            get { return passwordHash; }
            set { passwordHash = value; }
        }

        [ProtoMember(9)]
        public DrasaVioProvisionSubType SubType {
            get { return subType; }
            set { subType = value; }
        }

        /// <summary>
        /// Tags 10 to 17 are marked IsRequired=false, which is also protobuf-net's default for a
        /// member.
        /// </summary>
        [ProtoMember(10, IsRequired=false)]
        public byte[] ChallengeResponseSecret {
            get { return challengeResponseSecret; }
            set { challengeResponseSecret = value; }
        }

        [ProtoMember(11, IsRequired=false)]
        public long SerialNumber {
            get { return serialNumber; }
            set { serialNumber = value; }
        }

        [ProtoMember(12, IsRequired=false)]
        public byte[] OathSecret {
            get { return oathSecret; }
            set { oathSecret = value; }
        }

        [ProtoMember(13, IsRequired=false)]
        public DrasaVioTokenType TokenType {
            get { return tokenType; }
            set { tokenType = value; }
        }

        [ProtoMember(14, IsRequired=false)]
        public DrasaVioBootstrapOperation BootstrapOperation {
            get { return bootstrapOperation; }
            set { bootstrapOperation = value; }
        }

        [ProtoMember(15, IsRequired=false)]
        public string DescriptiveID {
            get { return descriptiveID; }
            set { descriptiveID = value; }
        }

        /// <summary>
        /// Null means no interval was given. StringBuilder.Append writes a null int? as nothing, so
        /// the summary then reads "OathInterval=; OathDrift=".
        /// </summary>
        [ProtoMember(16, IsRequired=false)]
        public int? OathInterval {
            get { return oathInterval; }
            set { oathInterval = value; }
        }

        [ProtoMember(17, IsRequired=false)]
        public int? OathDrift {
            get { return oathDrift; }
            set { oathDrift = value; }
        }

        /// <summary>
        /// A null string such as Username appends nothing, so only the byte arrays show an explicit
        /// &lt;null&gt;. Enums, the long and the nullable ints are appended through their own text
        /// forms.
        /// </summary>
        public override string ToString() {
            // The summary prints the public ID and OTP in ModHex; the secrets are hidden.
            // UpdateAesProtectionKey is not printed.
            return new StringBuilder("DrasaVioProvisionRequest [")
                .Append("PublicId=").Append(publicId == null ? "<null>" : ModHex.Encode(publicId))
                .Append("; AesKey=").Append(aesKey == null ? "<null>" : "<hidden>")
                .Append("; Username=").Append(username)
                .Append("; Domain=").Append(domain)
                .Append("; AesProtectionKey=").Append(aesProtectionKey == null ? "<null>" : "<hidden>")
                .Append("; Otp=").Append(otp == null ? "<null>" : ModHex.Encode(otp))
                .Append("; PasswordHash=").Append(passwordHash == null ? "<null>" : "<hidden>")
                .Append("; SubType=").Append(subType)
                .Append("; ChallengeResponseSecret=").Append(challengeResponseSecret == null ? "<null>" : "<hidden>")
                .Append("; SerialNumber=").Append(serialNumber)
                .Append("; OathSecret=").Append(oathSecret == null ? "<null>" : "<hidden>")
                .Append("; TokenType=").Append(tokenType)
                .Append("; BootstrapOperation=").Append(bootstrapOperation)
                .Append("; DescriptiveID=").Append(descriptiveID)
                .Append("; OathInterval=").Append(oathInterval)
                .Append("; OathDrift=").Append(oathDrift)
                .Append("]")
                .ToString();
        }

        /// <summary>
        /// After MemberwiseClone the clone shares all eight arrays with the source, so each is
        /// reassigned from CloneUtil.SafeClone. Strings, enums, the long and the nullable ints need
        /// no step, since they are values or immutable.
        /// </summary>
        public DrasaVioProvisionRequest Clone() {
            var result = (DrasaVioProvisionRequest)MemberwiseClone();
            result.publicId = CloneUtil.SafeClone(result.publicId);
            result.aesKey = CloneUtil.SafeClone(result.aesKey);
            result.aesProtectionKey = CloneUtil.SafeClone(result.aesProtectionKey);
            result.updateAesProtectionKey = CloneUtil.SafeClone(result.updateAesProtectionKey);
            result.otp = CloneUtil.SafeClone(result.otp);
            result.passwordHash = CloneUtil.SafeClone(result.passwordHash);
            result.challengeResponseSecret = CloneUtil.SafeClone(result.challengeResponseSecret);

            // This reads the source's oathSecret instead of result.oathSecret. Right after
            // MemberwiseClone both hold the same reference, so the outcome is the same as on the
            // lines above.
            result.oathSecret = CloneUtil.SafeClone(oathSecret);
            return result;
        }

        object ICloneable.Clone() {
            return Clone();
        }

        public void Accept(IMessageVisitor visitor) {
            visitor.VisitProvisionRequest(this);
        }
    }
}
