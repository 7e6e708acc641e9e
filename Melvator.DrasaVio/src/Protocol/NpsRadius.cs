/*
 * Enumerations give names to RADIUS-related values used with NPS: attribute data types, packet
 * codes, extension points, attribute types and rejection reasons. Every enum here except the
 * rejection codes is a ProtoContract whose members carry ProtoEnum names prefixed with the enum's
 * own name. Protobuf places enum value names in the enclosing scope, so the prefix keeps names
 * such as Unused and Unknown from colliding when several enums share one generated schema. The
 * types share no state and need no call order.
 */
using System;
using ProtoBuf;
using System.DirectoryServices;
using System.Net;
using System.Net.Sockets;
using Melvator.DrasaVio.Extensions;

namespace Melvator.DrasaVio.Protocol
{
    /// <summary>
    /// Kind of value an attribute carries. Zero is Unused rather than a real type. A field of this
    /// type that is absent from serialized protobuf data reads back as zero, so it can be told
    /// apart from Unknown, which is the explicit value 1.
    /// </summary>
    [ProtoContract]
    public enum NpsRadiusAttributeDataType
    {
        [ProtoEnum(Name = "NpsRadiusAttributeDataTypeUnused")]
        Unused = 0,

        [ProtoEnum(Name = "NpsRadiusAttributeDataTypeUnknown")]
        Unknown = 1,

        [ProtoEnum(Name = "NpsRadiusAttributeDataTypeString")]
        String = 2,

        [ProtoEnum(Name = "NpsRadiusAttributeDataTypeAddress")]
        Address = 3,

        [ProtoEnum(Name = "NpsRadiusAttributeDataTypeInteger")]
        Integer = 4,

        [ProtoEnum(Name = "NpsRadiusAttributeDataTypeTime")]
        Time = 5,

        [ProtoEnum(Name = "NpsRadiusAttributeDataTypeIpv6Address")]
        Ipv6Address = 6
    };

    /// <summary>
    /// Packet codes. Values jump from 6 to 12 and then to 257. Integers in the gaps still cast to
    /// NpsRadiusCode without error but match no member, so Enum.IsDefined returns false and
    /// ToString yields the bare number: (NpsRadiusCode)7 prints "7".
    /// </summary>
    [ProtoContract]
    public enum NpsRadiusCode
    {
        [ProtoEnum(Name = "NpsRadiusCodeUnused")]
        Unused = 0,

        [ProtoEnum(Name = "NpsRadiusCodeUnknown")]
        Unknown = 1,

        [ProtoEnum(Name = "NpsRadiusCodeAccessRequest")]
        AccessRequest = 2,

        [ProtoEnum(Name = "NpsRadiusCodeAccessAccept")]
        AccessAccept = 3,

        [ProtoEnum(Name = "NpsRadiusCodeAccessReject")]
        AccessReject = 4,

        [ProtoEnum(Name = "NpsRadiusCodeAccountingRequest")]
        AccountingRequest = 5,

        [ProtoEnum(Name = "NpsRadiusCodeAccountingResponse")]
        AccountingResponse = 6,

        [ProtoEnum(Name = "NpsRadiusCodeAccessChallenge")]
        AccessChallenge = 12,

        /// <summary>
        /// Discard sits far above the other codes, so a range test such as code &lt;=
        /// AccessChallenge (12) is false for Discard (257).
        /// </summary>
        [ProtoEnum(Name = "NpsRadiusCodeDiscard")]
        Discard = 257
    };

    /// <summary>
    /// Stage a request is at. As in the other contracts here, Unused holds zero as the unset value,
    /// leaving Authentication = 1 and Authorization = 2.
    /// </summary>
    [ProtoContract]
    public enum NpsRadiusExtensionPoint
    {
        [ProtoEnum(Name = "NpsRadiusExtensionPointUnused")]
        Unused = 0,

        [ProtoEnum(Name = "NpsRadiusExtensionPointAuthentication")]
        Authentication = 1,

        [ProtoEnum(Name = "NpsRadiusExtensionPointAuthorization")]
        Authorization = 2
    };

    /// <summary>
    /// Attribute identifiers. The list is sparse: nothing is named 18, 22 or 51 through 60, and a
    /// second block starts at 263 after FramedIPv6Pool = 101. Integers outside the list cast
    /// without error as unnamed values, so a switch over this type reaches its default branch for
    /// them.
    /// </summary>
    [ProtoContract]
    public enum NpsRadiusAttributeType
    {
        [ProtoEnum(Name = "NpsRadiusAttributeTypeUnused")]
        Unused = 0,

        /// <summary>
        /// Minimum is the lowest named value above Unused, so a test type &gt;= Minimum is false
        /// only for Unused and negative casts; for UserName, 2 &gt;= 1 holds.
        /// </summary>
        [ProtoEnum(Name = "NpsRadiusAttributeTypeMinimum")]
        Minimum = 1,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeUserName")]
        UserName = 2,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeUserPassword")]
        UserPassword = 3,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeCHAPPassword")]
        CHAPPassword = 4,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeNASIPAddress")]
        NASIPAddress = 5,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeNASPort")]
        NASPort = 6,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeServiceType")]
        ServiceType = 7,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeFramedProtocol")]
        FramedProtocol = 8,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeFramedIPAddress")]
        FramedIPAddress = 9,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeFramedIPNetmask")]
        FramedIPNetmask = 10,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeFramedRouting")]
        FramedRouting = 11,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeFilterId")]
        FilterId = 12,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeFramedMTU")]
        FramedMTU = 13,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeFramedCompression")]
        FramedCompression = 14,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeLoginIPHost")]
        LoginIPHost = 15,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeLoginService")]
        LoginService = 16,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeLoginPort")]
        LoginPort = 17,

        /// <summary>
        /// The numbering skips here, going from LoginPort = 17 to ReplyMessage = 19 with no member
        /// at 18.
        /// </summary>
        [ProtoEnum(Name = "NpsRadiusAttributeTypeReplyMessage")]
        ReplyMessage = 19,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeCallbackNumber")]
        CallbackNumber = 20,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeCallbackId")]
        CallbackId = 21,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeFramedRoute")]
        FramedRoute = 23,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeFramedIPXNetwork")]
        FramedIPXNetwork = 24,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeState")]
        State = 25,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeClass")]
        Class = 26,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeVendorSpecific")]
        VendorSpecific = 27,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeSessionTimeout")]
        SessionTimeout = 28,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeIdleTimeout")]
        IdleTimeout = 29,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeTerminationAction")]
        TerminationAction = 30,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeCalledStationId")]
        CalledStationId = 31,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeCallingStationId")]
        CallingStationId = 32,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeNASIdentifier")]
        NASIdentifier = 33,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeProxyState")]
        ProxyState = 34,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeLoginLATService")]
        LoginLATService = 35,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeLoginLATNode")]
        LoginLATNode = 36,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeLoginLATGroup")]
        LoginLATGroup = 37,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeFramedAppleTalkLink")]
        FramedAppleTalkLink = 38,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeFramedAppleTalkNetwork")]
        FramedAppleTalkNetwork = 39,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeFramedAppleTalkZone")]
        FramedAppleTalkZone = 40,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeAcctStatusType")]
        AcctStatusType = 41,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeAcctDelayTime")]
        AcctDelayTime = 42,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeAcctInputOctets")]
        AcctInputOctets = 43,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeAcctOutputOctets")]
        AcctOutputOctets = 44,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeAcctSessionId")]
        AcctSessionId = 45,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeAcctAuthentic")]
        AcctAuthentic = 46,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeAcctSessionTime")]
        AcctSessionTime = 47,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeAcctInputPackets")]
        AcctInputPackets = 48,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeAcctOutputPackets")]
        AcctOutputPackets = 49,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeAcctTerminationCause")]
        AcctTerminationCause = 50,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeCHAPChallenge")]
        CHAPChallenge = 61,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeNASPortType")]
        NASPortType = 62,

        [ProtoEnum(Name = "NpsRadiusAttributeTypePortLimit")]
        PortLimit = 63,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeTunnelType")]
        TunnelType = 65,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeMediumType")]
        MediumType = 66,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeTunnelPassword")]
        TunnelPassword = 70,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeEapMessage")]
        EapMessage = 80,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeMessageAuthenticator")]
        MessageAuthenticator = 81,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeTunnelPrivateGroupID")]
        TunnelPrivateGroupID = 82,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeNASIPv6Address")]
        NASIPv6Address = 96,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeFramedInterfaceId")]
        FramedInterfaceId = 97,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeFramedIPv6Prefix")]
        FramedIPv6Prefix = 98,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeLoginIPv6Host")]
        LoginIPv6Host = 99,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeFramedIPv6Route")]
        FramedIPv6Route = 100,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeFramedIPv6Pool")]
        FramedIPv6Pool = 101,

        /// <summary>
        /// Code through SrcIPv6Address form one contiguous run from 263 to 279, rising by one per
        /// member (Code 263, Identifier 264, Authenticator 265). A range test 263..279 therefore
        /// matches exactly this block and none of the lower attributes.
        /// </summary>
        [ProtoEnum(Name = "NpsRadiusAttributeTypeCode")]
        Code = 263,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeIdentifier")]
        Identifier = 264,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeAuthenticator")]
        Authenticator = 265,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeSrcIPAddress")]
        SrcIPAddress = 266,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeSrcPort")]
        SrcPort = 267,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeProvider")]
        Provider = 268,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeStrippedUserName")]
        StrippedUserName = 269,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeFQUserName")]
        FQUserName = 270,

        [ProtoEnum(Name = "NpsRadiusAttributeTypePolicyName")]
        PolicyName = 271,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeUniqueId")]
        UniqueId = 272,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeExtensionState")]
        ExtensionState = 273,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeEAPTLV")]
        EAPTLV = 274,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeRejectReasonCode")]
        RejectReasonCode = 275,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeCRPPolicyName")]
        CRPPolicyName = 276,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeProviderName")]
        ProviderName = 277,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeClearTextPassword")]
        ClearTextPassword = 278,

        [ProtoEnum(Name = "NpsRadiusAttributeTypeSrcIPv6Address")]
        SrcIPv6Address = 279
    };

    /// <summary>
    /// Rejection reasons. Unlike the other enums here, this one carries no protobuf attributes, so
    /// it gets no prefixed schema names. Undefined = 0 is its default, the value an uninitialized
    /// field of this type holds.
    /// </summary>
    public enum NpsRadiusRejectionResponseCode {
        Undefined = 0,
        AccountUnknown = 1,
        AccountDisabled = 2,
        AccountExpired = 3,
        AuthenticationFailure = 4
    };
};
