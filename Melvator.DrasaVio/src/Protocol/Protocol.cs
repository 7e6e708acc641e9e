/*
 * Enumerations for the DrasaVio protocol name operations, status codes, strategies, token kinds
 * and NTLM target info pairs, next to the visitor interfaces used for dispatch on message types.
 * Most are protobuf contracts whose zero member is an Unused placeholder, so an absent field reads
 * back as unset rather than as a real outcome. DrasaVioProtocolCodes and NtlmTargetInfoPairType
 * instead give zero a real meaning. Message data exposes Accept, and an IMessageVisitor supplies
 * one method per message class, so callers can branch on a message's type through the visitor
 * instead of type tests.
 */
using System;
using ProtoBuf;
using Melvator.DrasaVio.Extensions;

namespace Melvator.DrasaVio.Protocol
{
    /// <summary>
    /// The ProtoContract name and each ProtoEnum Name keep the lowercase pmo_ spelling, and each
    /// Value repeats the member's own number. The schema names and wire numbers therefore equal the
    /// C# names and values: pmo_change_password is 4 both in code and on the wire. pmo_unused at
    /// zero is what an absent field reads as.
    /// </summary>
    [ProtoContract(Name = "DrasaVioPasswordManagementOperation")]
    public enum DrasaVioPasswordManagementOperation
    {
        [ProtoEnum(Name = "pmo_unused", Value = 0)]
        pmo_unused = 0,

        [ProtoEnum(Name = "pmo_integrate_new_key", Value = 1)]
        pmo_integrate_new_key = 1,

        [ProtoEnum(Name = "pmo_integrate_overwrite_key", Value = 2)]
        pmo_integrate_overwrite_key = 2,

        [ProtoEnum(Name = "pmo_integrate_import_key", Value = 3)]
        pmo_integrate_import_key = 3,

        [ProtoEnum(Name = "pmo_change_password", Value = 4)]
        pmo_change_password = 4,

        [ProtoEnum(Name = "pmo_unintegrate", Value = 5)]
        pmo_unintegrate = 5,

        [ProtoEnum(Name = "pmo_clone", Value = 6)]
        pmo_clone = 6,

        /// <summary>
        /// The integrate and split families line up number for number with
        /// DrasaVioProvisionSubType, so any change to one list must also be made to the other.
        /// </summary>
        [ProtoEnum(Name = "pmo_split_new_key", Value = 7)]
        pmo_split_new_key = 7,

        [ProtoEnum(Name = "pmo_integrate_associate_existing_key", Value = 8)]
        pmo_integrate_associate_existing_key = 8,

        [ProtoEnum(Name = "pmo_split_associate_existing_key", Value = 9)]
        pmo_split_associate_existing_key = 9,
    };

    /// <summary>
    /// Result codes with a long backing type and no protobuf attributes. Zero is Success here, not
    /// a placeholder, so default(DrasaVioProtocolCodes) and any zero-filled value read as Success.
    /// Casting to long gives 0 for Success and 2 for IncorrectHMAC.
    /// </summary>
    public enum DrasaVioProtocolCodes : long
    {
        Success = 0,
        GeneralError = 1,
        IncorrectHMAC = 2,
        BadMessage = 3,
        IOError = 4
    };

    /// <summary>
    /// Outcome of a provisioning request. SuccessButCouldNotAddToBootstrap = 6 is a separate member
    /// from Success = 1, so status == Success is false for it, and code that counts both as success
    /// has to name both.
    /// </summary>
    [ProtoContract]
    public enum DrasaVioProvisionStatus
    {
        [ProtoEnum(Name = "DrasaVioProvisionStatusUnused")]
        Unused = 0,

        [ProtoEnum(Name = "DrasaVioProvisionStatusSuccess")]
        Success = 1,

        [ProtoEnum(Name = "DrasaVioProvisionStatusGeneralError")]
        GeneralError = 2,

        [ProtoEnum(Name = "DrasaVioProvisionStatusPermissionDenied")]
        PermissionDenied = 3,

        [ProtoEnum(Name = "DrasaVioProvisionStatusInvalidOtpFormat")]
        InvalidOtpFormat = 4,

        [ProtoEnum(Name = "DrasaVioProvisionStatusKeyAlreadyAssociated")]
        KeyAlreadyAssociated = 5,

        [ProtoEnum(Name = "DrasaVioProvisionStatusSuccessButCouldNotAddToBootstrap")]
        SuccessButCouldNotAddToBootstrap = 6
    };

    /// <summary>
    /// Outcome of validating a one-time password. Success is 1 and each failure reason, from
    /// GeneralError = 2 to OtpReplayDetected = 5, has its own value. A zero status therefore means
    /// the field was never set, not that validation failed.
    /// </summary>
    [ProtoContract]
    public enum DrasaVioValidationStatus
    {
        [ProtoEnum(Name = "DrasaVioValidationStatusUnused")]
        Unused = 0,

        [ProtoEnum(Name = "DrasaVioValidationStatusSuccess")]
        Success = 1,

        [ProtoEnum(Name = "DrasaVioValidationStatusGeneralError")]
        GeneralError = 2,

        [ProtoEnum(Name = "DrasaVioValidationStatusOtpInvalidFormat")]
        OtpInvalidFormat = 3,

        [ProtoEnum(Name = "DrasaVioValidationStatusOtpUnknownId")]
        OtpUnknownId = 4,

        [ProtoEnum(Name = "DrasaVioValidationStatusOtpReplayDetected")]
        OtpReplayDetected = 5
    };

    /// <summary>
    /// Unused at zero marks a strategy left unset; the three usable strategies take the values 1 to
    /// 3.
    /// </summary>
    [ProtoContract]
    public enum DrasaVioValidationStrategy
    {
        [ProtoEnum(Name = "DrasaVioValidationStrategyUnused")]
        Unused = 0,

        [ProtoEnum(Name = "DrasaVioValidationStrategyFullProtection")]
        FullProtection = 1,

        [ProtoEnum(Name = "DrasaVioValidationStrategyLimitedReplay")]
        LimitedReplay = 2,

        [ProtoEnum(Name = "DrasaVioValidationStrategyLimitedReplayClose")]
        LimitedReplayClose = 3
    };

    /// <summary>
    /// Reply status for settings requests. SameRevision, NotInRange and InRange are distinct
    /// members beside Success, so a test against Success alone does not match them.
    /// </summary>
    [ProtoContract]
    public enum DrasaVioSettingsResponseStatus
    {
        [ProtoEnum(Name = "DrasaVioSettingsResponseStatusUnused")]
        Unused = 0,

        [ProtoEnum(Name = "DrasaVioSettingsResponseStatusSuccess")]
        Success = 1,

        [ProtoEnum(Name = "DrasaVioSettingsResponseStatusSameRevision")]
        SameRevision = 2,

        [ProtoEnum(Name = "DrasaVioSettingsResponseStatusGeneralError")]
        GeneralError = 3,

        [ProtoEnum(Name = "DrasaVioSettingsResponseStatusNoSuchValue")]
        NoSuchValue = 4,

        [ProtoEnum(Name = "DrasaVioSettingsResponseStatusNotInRange")]
        NotInRange = 5,

        [ProtoEnum(Name = "DrasaVioSettingsResponseStatusInRange")]
        InRange = 6
    };

    /// <summary>
    /// The ProtoEnum names here start with DrasaVioRetrieveDpapiKey and drop the word Status, and
    /// the last one also ends in Error. Schema names therefore differ from the C# member names, and
    /// renaming either side changes only that side.
    /// </summary>
    [ProtoContract]
    public enum DrasaVioRetrieveDpapiKeyStatus
    {
        [ProtoEnum(Name = "DrasaVioRetrieveDpapiKeyUnused")]
        Unused = 0,

        [ProtoEnum(Name = "DrasaVioRetrieveDpapiKeySuccess")]
        Success = 1,

        [ProtoEnum(Name = "DrasaVioRetrieveDpapiKeySerialNumberNotFoundError")]
        SerialNumberNotFound = 2
    };

    /// <summary>
    /// Unused at zero lets an unset token type be told apart from New = 1 and Existing = 2.
    /// </summary>
    [ProtoContract]
    public enum DrasaVioProvisionTokenType
    {
        [ProtoEnum(Name = "DrasaVioProvisionTokenTypeUnused")]
        Unused = 0,

        [ProtoEnum(Name = "DrasaVioProvisionTokenTypeNew")]
        New = 1,

        [ProtoEnum(Name = "DrasaVioProvisionTokenTypeExisting")]
        Existing = 2
    };

    /// <summary>
    /// Mirrors DrasaVioPasswordManagementOperation value for value, from 1 to 9. Code that casts
    /// between the two depends on this match.
    /// </summary>
    [ProtoContract]
    public enum DrasaVioProvisionSubType
    {
        [ProtoEnum(Name = "DrasaVioProvisionSubTypeUnused")]
        Unused = 0,

        /// <summary>
        /// From here on the ProtoEnum names drop the word SubType: IntegrateNewKey is written
        /// DrasaVioProvisionIntegrateNewKey in the schema.
        /// </summary>
        [ProtoEnum(Name = "DrasaVioProvisionIntegrateNewKey")]
        IntegrateNewKey = 1,

        [ProtoEnum(Name = "DrasaVioProvisionIntegrateOverwriteKey")]
        IntegrateOverwriteKey = 2,

        [ProtoEnum(Name = "DrasaVioProvisionIntegrateImportKey")]
        IntegrateImportKey = 3,

        [ProtoEnum(Name = "DrasaVioProvisionChangePassword")]
        ChangePassword = 4,

        [ProtoEnum(Name = "DrasaVioProvisionUnintegrate")]
        Unintegrate = 5,

        [ProtoEnum(Name = "DrasaVioProvisionClone")]
        Clone = 6,

        [ProtoEnum(Name = "DrasaVioProvisionSplitNewKey")]
        SplitNewKey = 7,

        [ProtoEnum(Name = "DrasaVioProvisionIntegrateAssociateExistingKey")]
        IntegrateAssociateExistingKey = 8,

        [ProtoEnum(Name = "DrasaVioProvisionSplitAssociateExistingKey")]
        SplitAssociateExistingKey = 9,
    };

    /// <summary>
    /// Kinds of user record. CachedKeyMapping = 3 stands beside Integrated = 1 and Split = 2, and
    /// zero marks a field never set.
    /// </summary>
    [ProtoContract]
    public enum DrasaVioUserType
    {
        [ProtoEnum(Name = "DrasaVioUserTypeUnused")]
        Unused = 0,

        [ProtoEnum(Name = "DrasaVioUserTypeIntegrated")]
        Integrated = 1,

        [ProtoEnum(Name = "DrasaVioUserTypeSplit")]
        Split = 2,

        [ProtoEnum(Name = "DrasaVioUserTypeCachedKeyMapping")]
        CachedKeyMapping = 3
    };

    /// <summary>
    /// Token kinds, each with an explicit number from 1 to 6. Reordering the members does not
    /// change their wire values.
    /// </summary>
    [ProtoContract]
    public enum DrasaVioTokenType
    {
        [ProtoEnum(Name = "DrasaVioTokenTypeUnused")]
        Unused = 0,

        [ProtoEnum(Name = "DrasaVioTokenTypeYubiKeyOTP")]
        YubiKeyOTP = 1,

        [ProtoEnum(Name = "DrasaVioTokenTypeLocalOath")]
        LocalOath = 2,

        [ProtoEnum(Name = "DrasaVioTokenTypeOktaOTP")]
        OktaOTP = 3,

        [ProtoEnum(Name = "DrasaVioTokenTypeOfflineOath")]
        OfflineOath = 4,

        [ProtoEnum(Name = "DrasaVioTokenTypeRecoveryOath")]
        RecoveryOath = 5,

        [ProtoEnum(Name = "DrasaVioTokenTypeOathTimeSynced")]
        OathTimeSynced = 6,
    };

    /// <summary>
    /// SHA1 = 1 and SHA256 = 2 are the only named algorithms; an unset field reads as Unused.
    /// </summary>
    [ProtoContract]
    public enum DrasaVioTokenAlgorithm
    {
        [ProtoEnum(Name = "DrasaVioTokenAlgorithmUnused")]
        Unused = 0,

        [ProtoEnum(Name = "DrasaVioTokenAlgorithmSHA1")]
        SHA1 = 1,

        [ProtoEnum(Name = "DrasaVioTokenAlgorithmSHA256")]
        SHA256 = 2
    };

    /// <summary>
    /// Type codes for NTLM target info pairs. The members carry ProtoEnum names but the enum has no
    /// ProtoContract. Zero is the real member EOL rather than a placeholder, so
    /// default(NtlmTargetInfoPairType) is EOL.
    /// </summary>
    public enum NtlmTargetInfoPairType
    {
        [ProtoEnum(Name = "NtlmTargetInfoPairTypeEOL")]
        EOL = 0,

        [ProtoEnum(Name = "NtlmTargetInfoPairTypeNetBiosComputerName")]
        NetBiosComputerName = 1,

        [ProtoEnum(Name = "NtlmTargetInfoPairTypeNetBiosDomainName")]
        NetBiosDomainName = 2,

        [ProtoEnum(Name = "NtlmTargetInfoPairTypeDnsComputerName")]
        DnsComputerName = 3,

        [ProtoEnum(Name = "NtlmTargetInfoPairTypeDnsDomainName")]
        DnsDomainName = 4,

        [ProtoEnum(Name = "NtlmTargetInfoPairTypeDnsTreeName")]
        DnsTreeName = 5
    };

    /// <summary>
    /// Message payloads. ICloneable.Clone returns object, so callers cast the copy back, and the
    /// interface does not say whether the copy is deep. Accept hands the payload to a visitor.
    /// Adding a payload type that needs its own method means adding one to IMessageVisitor, which
    /// every implementing class must then provide.
    /// </summary>
    public interface IDrasaVioMessageData : ICloneable
    {
        void Accept(IMessageVisitor visitor);
    };

    /// <summary>
    /// One method per message class, each taking that concrete type so a handler gets typed access
    /// without casts. Request and response methods sit alongside error and secure-message methods.
    /// </summary>
    public interface IMessageVisitor
    {
        /// <summary>
        /// VisitUnknown is the only method that takes the DrasaVioMessage base type rather than a
        /// specific message class.
        /// </summary>
        void VisitUnknown(DrasaVioMessage message);
        void VisitError(DrasaVioErrorMessage error);
        void VisitSecureMessage(DrasaVioSecureMessage secureMessage);
        void VisitProvisionRequest(DrasaVioProvisionRequest request);
        void VisitProvisionResponse(DrasaVioProvisionResponse response);
        void VisitValidationRequest(DrasaVioValidationRequest request);
        void VisitValidationResponse(DrasaVioValidationResponse response);
        void VisitLookupRequest(DrasaVioLookupRequest request);
        void VisitLookupResponse(DrasaVioLookupResponse response);
        void VisitGetHmacResponsesRequest(DrasaVioGetHmacResponsesRequest request);
        void VisitGetHmacResponsesResponse(DrasaVioGetHmacResponsesResponse response);
        void VisitKeyRequest(DrasaVioKeyRequest request);
        void VisitKeyResponse(DrasaVioKeyResponse response);
        void VisitSettingsRequest(DrasaVioSettingsRequest request);
        void VisitSettingsResponse(DrasaVioSettingsResponse response);
        void VisitHashValidationRequest(DrasaVioHashValidationRequest request);
        void VisitHashValidationResponse(DrasaVioHashValidationResponse response);
        void VisitMsChap2ValidationRequest(DrasaVioMsChap2ValidationRequest request);
        void VisitMsChap2ValidationResponse(DrasaVioMsChap2ValidationResponse request);
        void VisitNtlmValidationRequest(DrasaVioNtlmValidationRequest request);
        void VisitNtlmValidationResponse(DrasaVioNtlmValidationResponse response);
        void VisitNpsRadiusMessage(DrasaVioNpsRadiusMessage message);
        void VisitSelfProvisionRequest(DrasaVioSelfProvisionRequest request);
        void VisitSelfProvisionResponse(DrasaVioSelfProvisionResponse response);
        void VisitSetDpapiKeysRequest(DrasaVioSetDpapiKeysRequest request);
        void VisitRetrieveDpapiKeyRequest(DrasaVioRetrieveDpapiKeyRequest request);
        void VisitRetrieveDpapiKeyResponse(DrasaVioRetrieveDpapiKeyResponse response);
        void VisitGetHashRequest(DrasaVioGetHashRequest request);
        void VisitGetHashResponse(DrasaVioGetHashResponse response);
        void VisitCacheKeyMappingRequest(DrasaVioCacheKeyMappingRequest request);
        void VisitLogEventRequest(DrasaVioLogEventRequest request);
        void VisitSetComputerLocation(DrasaVioSetComputerLocation request);
        void VisitGetComputerRequest(DrasaVioGetComputersRequest request);
        void VisitGetComputerResponse(DrasaVioGetComputersResponse response);
    };
};
