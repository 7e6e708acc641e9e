/*
 * Defines protobuf-net message contracts for the DrasaVio RPC channel.
 * DrasaVioInfrastructureRequest is an envelope whose numbered members each carry one kind of
 * sub-request, along with a few loose strings and enums; several of the smaller classes here
 * appear inside it as members. Serialization is driven by the ProtoMember tags, so the numbers,
 * not the property names, fix the wire format. Members left at their declared default (null, an
 * empty string, or the DefaultValue enum member) are not written, which keeps an envelope small
 * when few members are filled. Classes implementing IExtensible keep fields they do not recognise,
 * the rest drop them, and several payloads implement ICloneable by a shallow copy.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using Melvator.Util;
using System.Net.Sockets;
using ProtoBuf;
using System.ComponentModel;
using Microsoft.Win32;
using Melvator.YubiAuth;

namespace Melvator.DrasaVio.Protocol
{
    #region class-DrasaVioGetActiveAuthenticationProcessesResponse
    /// <summary>
    /// A reply holding a status and a list of process entries. Unlike the request and response
    /// classes further down, it implements IExtensible and is marked Serializable.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = @"DrasaVioGetActiveAuthenticationProcessesResponse")]
    [global::System.SerializableAttribute]
    public class DrasaVioGetActiveAuthenticationProcessesResponse : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// _Status starts at the enum's zero value. The DefaultValue note on Status decides whether
        /// it is sent at all.
        /// </summary>
        private DrasaVioGetActiveAuthenticationProcessesStatus _Status;
        /// <summary>
        /// The list is created once and never replaced. protobuf-net fills it in place while
        /// reading, so callers add entries to it instead of assigning a new list.
        /// </summary>
        private readonly global::System.Collections.Generic.List<DrasaVioAuthenticationProcessPair> _AuthenticationProcessPairs = new global::System.Collections.Generic.List<DrasaVioAuthenticationProcessPair>();

        /// <summary>
        /// TwosComplement writes the enum as a plain varint of its numeric value. Because of
        /// DefaultValue, a Status equal to DrasaVioGetActiveAuthenticationProcessStatusUnused is
        /// left out of the stream, so the receiver sees whatever its own field held after
        /// construction.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"Status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(DrasaVioGetActiveAuthenticationProcessesStatus.DrasaVioGetActiveAuthenticationProcessStatusUnused)]
        public DrasaVioGetActiveAuthenticationProcessesStatus Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        /// <summary>
        /// A repeated field: each pair is written as its own tag-2 entry in list order, and an
        /// empty list writes nothing. There is no setter, so the message owns the list instance.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = @"AuthenticationProcessPairs", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<DrasaVioAuthenticationProcessPair> AuthenticationProcessPairs
        {
            get { return _AuthenticationProcessPairs; }
        }

        /// <summary>
        /// Holds fields read from the stream that this contract does not declare. protobuf-net
        /// writes them back out on reserialization, so a message passed through keeps data from a
        /// peer that knows more fields.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// This explicit IExtensible implementation creates the store only when createIfMissing is
        /// true and none exists yet. Otherwise it returns the current store, which may be null.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    #endregion

    #region class-DrasaVioAuthenticationProcessPair
    /// <summary>
    /// One entry of the process list in DrasaVioGetActiveAuthenticationProcessesResponse. It holds
    /// three independent optional strings, and none of them is checked here.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = @"DrasaVioAuthenticationProcessPair")]
    [global::System.SerializableAttribute]
    public class DrasaVioAuthenticationProcessPair : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// All three fields start at "" to match their DefaultValue(""). A fresh instance therefore
        /// never returns null, an empty value is left off the wire, and a receiver that gets no
        /// field keeps the "" from construction.
        /// </summary>
        private string _logonProcess = "";
        private string _fileName = "";
        private string _commandLine = "";

        /// <summary>
        /// The setter accepts null. protobuf-net writes nothing for a null string, so on the wire
        /// null and "" look the same and both arrive as "".
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"logonProcess", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string logonProcess
        {
            get { return _logonProcess; }
            set { _logonProcess = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"fileName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string fileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"commandLine", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string commandLine
        {
            get { return _commandLine; }
            set { _commandLine = value; }
        }

        /// <summary>
        /// The same unknown-field store as in the response class above.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    #endregion

    #region class-DrasaVioRPCClientNameOffer
    /// <summary>
    /// Carries the sender's computer name. It travels as tag 28 of DrasaVioInfrastructureRequest.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = @"DrasaVioRPCClientNameOffer")]
    [global::System.SerializableAttribute]
    public class DrasaVioRPCClientNameOffer : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// This starts at "" for the same reason as the strings in
        /// DrasaVioAuthenticationProcessPair. An empty name is not sent.
        /// </summary>
        private string _computerName = "";

        /// <summary>
        /// This is the only declared field, so an instance left at "" serializes to an empty
        /// message unless extension data is present.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"computerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string computerName
        {
            get { return _computerName; }
            set { _computerName = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    #endregion

    #region class-Isdrasaviouserrequest
    /// <summary>
    /// There is no IExtensible store, no Serializable attribute and no DefaultValue attribute here,
    /// so unknown fields in incoming data are dropped. It travels as tag 32 of
    /// DrasaVioInfrastructureRequest.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = @"DrasaVioIsDrasaVioUserRequest")]
    public class DrasaVioIsDrasaVioUserRequest
    {

        /// <summary>
        /// These enum fields have no DefaultValue attribute and start at each enum's zero value.
        /// </summary>
        private DrasaVioCredentialSource _Source;
        private DrasaVioOKToUseCache _CacheOK;
        /// <summary>
        /// Domain and Username start null. protobuf-net writes nothing for null, so an unset one is
        /// absent on the wire and arrives as null.
        /// </summary>
        private string _Domain;
        private string _Username;
        private DrasaVioCheckMode _CheckMode;

        /// <summary>
        /// IsRequired is not given here, and protobuf-net's default treats the field as optional
        /// like the others.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public DrasaVioCredentialSource Source
        {
            get { return _Source; }
            set { _Source = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false)]
        public DrasaVioOKToUseCache CacheOK
        {
            get { return _CacheOK; }
            set { _CacheOK = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false)]
        public string Domain
        {
            get { return _Domain; }
            set { _Domain = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = false)]
        public string Username
        {
            get { return _Username; }
            set { _Username = value; }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = false)]
        public DrasaVioCheckMode CheckMode
        {
            get { return _CheckMode; }
            set { _CheckMode = value; }
        }

    }
    #endregion

    #region class-Isdrasaviouserresponse
    /// <summary>
    /// A reply that carries only a status enum. Like the request above, it keeps no unknown fields.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = @"DrasaVioIsDrasaVioUserResponse")]
    public class DrasaVioIsDrasaVioUserResponse
    {

        private DrasaVioIsDrasaVioUserStatus _Status;

        [global::ProtoBuf.ProtoMember(1)]
        public DrasaVioIsDrasaVioUserStatus Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

    }
    #endregion

    #region class-NUnitOperation
    /// <summary>
    /// This is used to test IPC protocol
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DrasaVioNUnitOperationRequest : ICloneable
    {
        /// <summary>
        /// Holds a 64-bit operation code and two opaque byte arrays, none of which is interpreted
        /// in this class. It travels as tag 37 of DrasaVioInfrastructureRequest.
        /// </summary>
        private long operationNumber;
        /// <summary>
        /// The arrays are held by reference. The setters store the caller's array itself, so later
        /// changes the caller makes to it show up in the message.
        /// </summary>
        private byte[] argument1;
        private byte[] argument2;

        /// <summary>
        /// A long in the default format is a varint. Small positive codes take one or two bytes,
        /// while any negative value takes ten.
        /// </summary>
        [ProtoMember(1)]
        public long OperationNumber
        {
            get
            {
                return operationNumber;
            }
            set
            {
                operationNumber = value;
            }
        }

        /// <summary>
        /// A null array is not written and arrives as null.
        /// </summary>
        [ProtoMember(2)]
        public byte[] Argument1
        {
            get
            {
                return argument1;
            }
            set
            {
                argument1 = value;
            }
        }

        [ProtoMember(3)]
        public byte[] Argument2
        {
            get
            {
                return argument2;
            }
            set
            {
                argument2 = value;
            }
        }
        /// <summary>
        /// MemberwiseClone copies operationNumber by value but leaves original and copy sharing the
        /// same two arrays. That is why each array reference is then passed through
        /// CloneUtil.SafeClone and the result is stored in the copy.
        /// </summary>
        public DrasaVioNUnitOperationRequest Clone()
        {
            var rv = (DrasaVioNUnitOperationRequest)this.MemberwiseClone();

            rv.argument1 = CloneUtil.SafeClone(rv.argument1);
            rv.argument2 = CloneUtil.SafeClone(rv.argument2);

            return rv;
        }
        /// <summary>
        /// The ICloneable form returns the same copy as the typed Clone, typed as object.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }
    }
    #endregion

    #region DrasaVioCacheOutOfBandOTPRequest
    /// <summary>
    /// Holds a domain, a user name and an OTP string as tags 1 to 3, and travels as tag 38 of
    /// DrasaVioInfrastructureRequest. Each field starts null, and a null one is not sent.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DrasaVioCacheOutOfBandOTPRequest : ICloneable
    {
        private string domain;
        private string username;
        private string otp;

        [ProtoMember(1)]
        public string Domain
        {
            get
            {
                return domain;
            }
            set
            {
                domain = value;
            }
        }

        [ProtoMember(2)]
        public string Username
        {
            get
            {
                return username;
            }
            set
            {
                username = value;
            }
        }

        [ProtoMember(3)]
        public string Otp
        {
            get
            {
                return otp;
            }
            set
            {
                otp = value;
            }
        }
        /// <summary>
        /// Here a shallow copy is a full copy. All three fields are immutable strings, so neither
        /// the original nor the copy can change the other.
        /// </summary>
        public DrasaVioCacheOutOfBandOTPRequest Clone()
        {
            return (DrasaVioCacheOutOfBandOTPRequest)this.MemberwiseClone();
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
    #endregion

    #region DrasaVioNLCacheLookupRequest
    /// <summary>
    /// Travels as tag 41 of DrasaVioInfrastructureRequest. The property names differ from the
    /// backing fields, but only tags 1 and 2 matter on the wire.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DrasaVioNLCacheLookupRequest : ICloneable
    {
        private string domain;
        private string username;

        [ProtoMember(1)]
        public string DomainOrEmpty
        {
            get
            {
                return domain;
            }
            set
            {
                domain = value;
            }
        }

        [ProtoMember(2)]
        public string UsernameOrUPN
        {
            get
            {
                return username;
            }
            set
            {
                username = value;
            }
        }
        /// <summary>
        /// A shallow copy, and both fields are immutable strings, so the result does not depend on
        /// the original.
        /// </summary>
        public DrasaVioNLCacheLookupRequest Clone()
        {
            return (DrasaVioNLCacheLookupRequest)this.MemberwiseClone();
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }
    }
    #endregion

    #region DrasaVioNLCacheLookupResponse
    /// <summary>
    /// A lookup result with a status and four strings under tags 1 to 5. It has no unknown-field
    /// store, so extra tags from a peer are lost.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DrasaVioNLCacheLookupResponse : ICloneable
    {
        /// <summary>
        /// Status has no DefaultValue attribute and begins at the enum's zero value.
        /// </summary>
        private DrasaVioLookupStatus status;
        private string domain;
        private string username;
        private string fdomain;
        private string upn;

        [ProtoMember(1)]
        public DrasaVioLookupStatus Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }

        [ProtoMember(2)]
        public string Domain
        {
            get
            {
                return domain;
            }
            set
            {
                domain = value;
            }
        }

        [ProtoMember(3)]
        public string Username
        {
            get
            {
                return username;
            }
            set
            {
                username = value;
            }
        }

        /// <summary>
        /// FQDNDomain is backed by fdomain. Tags 2 to 5 follow the order of the backing fields.
        /// </summary>
        [ProtoMember(4)]
        public string FQDNDomain
        {
            get
            {
                return fdomain;
            }
            set
            {
                fdomain = value;
            }
        }

        [ProtoMember(5)]
        public string UPN
        {
            get
            {
                return upn;
            }
            set
            {
                upn = value;
            }
        }
        /// <summary>
        /// MemberwiseClone is enough here, because the enum is a value type and the four strings
        /// are immutable.
        /// </summary>
        public DrasaVioNLCacheLookupResponse Clone()
        {
            return (DrasaVioNLCacheLookupResponse)this.MemberwiseClone();
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }
    }
    #endregion

    #region DrasaVioVersion
    /// <summary>
    /// Three integers, of which only Major carries a ProtoMember tag. Instances travel as MyVersion
    /// in DrasaVioInfrastructureRequest.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DrasaVioVersion : ICloneable
    {
        /// <summary>
        /// All three fields start at 0.
        /// </summary>
        private int major;
        private int minor;
        private int build;

        /// <summary>
        /// An int in the default format is a varint. For example, Major = 3 takes one byte, but a
        /// negative Major takes ten.
        /// </summary>
        [ProtoMember(1)]
        public int Major
        {
            get
            {
                return major;
            }
            set
            {
                major = value;
            }
        }

        /// <summary>
        /// This property has no ProtoMember attribute, so protobuf-net skips it in both directions.
        /// After deserialization, Minor keeps the 0 it got at construction.
        /// </summary>
        public int Minor
        {
            get
            {
                return minor;
            }
            set
            {
                minor = value;
            }
        }

        /// <summary>
        /// Like Minor, this property is untagged, so Build never leaves the process and a received
        /// instance holds 0.
        /// </summary>
        public int Build
        {
            get
            {
                return build;
            }
            set
            {
                build = value;
            }
        }
        /// <summary>
        /// Copying three ints gives a fully independent copy, including the untagged Minor and
        /// Build, so a clone keeps values that serialization would lose.
        /// </summary>
        public DrasaVioVersion Clone()
        {
            return (DrasaVioVersion)this.MemberwiseClone();
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
    #endregion

    #region class-DrasaVioInfrastructureRequest
    /// <summary>
    /// An envelope for one RPC request. Every member is optional and starts empty, so only filled
    /// members are written. Nothing in this class limits how many members are set or checks that
    /// they fit together, and tags 13, 14, 26, 29 and 42 do not appear here.
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name = @"DrasaVioInfrastructureRequest")]
    public class DrasaVioInfrastructureRequest : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// Each message-typed field starts null, matching DefaultValue(null) on its property, so
        /// unset members add no bytes.
        /// </summary>
        private DrasaVioProvisionRequest _PasswordManagementRequestMessage;
        private DrasaVioValidationRequest _ValidationRequestMessage;
        private DrasaVioChallengeRequest _ChallengeRequestMessage;
        private DrasaVioChallengeResponsePassthru _ChallengeResponsePassthruMessage;
        /// <summary>
        /// These four strings start at "" to match DefaultValue(""). An empty string is therefore
        /// left out, and a receiver cannot tell an empty value from one that was never set.
        /// </summary>
        private string _PlainPassword = "";
        private string _PrivateId = "";
        private string _Domain = "";
        private string _NewPlainPassword = "";
        private DrasaVioAddCredentialRequest _AddCredentialRequestMessage;
        private DrasaVioGetCredentialRequest _GetCredentialRequestMessage;
        private DrasaVioSettingsRequest _SettingsRequestMessage;
        private DrasaVioHashValidationRequest _HashValidationRequestMessage;
        private DrasaVioKeyRequest _KeyRequestMessage;
        /// <summary>
        /// PMOtype and DomainFlexibility start at each enum's zero value. Whether they are written
        /// depends on the DefaultValue member named on each property.
        /// </summary>
        private DrasaVioPasswordManagementOperation _PMOtype;
        private DrasaVioNtlmValidationRequest _NtlmValidationRequestMessage;
        private DrasaVioComputeNTOWFv2Request _ComputeNTOWFv2RequestMessage;
        private DrasaVioDomainFlexibility _DomainFlexibility;
        private DrasaVioTestPasswordHashHashRequest _TestPasswordHashHashRequestMessage;
        private DrasaVioLookupRequest _LookupRequestMessage;
        private DrasaVioGetHmacResponsesRequest _GetHmacResponsesRequestMessage;
        private DrasaVioSSPIRequest _SSPIRequest;
        private DrasaVioServerNameRequest _ServerNameRequest;
        private DrasaVioYubikeyChallengeResponse _YubikeyChallengeResponse;
        private DrasaVioGetActiveAuthenticationProcessesRequest _GetActiveAuthenticationProcessRequest;
        private DrasaVioRPCClientNameOffer _RPCClientNameOffer;
        private DrasaVioGetOtpRequest _GetOtpRequest;
        private DrasaVioProvisionTokenRequest _ProvisionTokenRequest;
        private DrasaVioIsDrasaVioUserRequest _IsDrasaVioUserRequest;
        private DrasaVioGetUserPinRequest _GetUserPinRequest;
        private DrasaVioSetUserPinRequest _SetUserPinRequest;
        private DrasaVioListTokensRequest _ListTokensRequest;
        private DrasaVioDisableTokenRequest _DisableTokenRequest;
        private DrasaVioNUnitOperationRequest _NUnitOperationRequest;
        private DrasaVioCacheOutOfBandOTPRequest _CacheOutOfBandOTPRequest;

        /// <summary>
        /// Tag 1 carries a DrasaVioProvisionRequest. The tag and type define it on the wire, and
        /// the property name does not.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"PasswordManagementRequestMessage", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public DrasaVioProvisionRequest PasswordManagementRequestMessage
        {
            get { return _PasswordManagementRequestMessage; }
            set { _PasswordManagementRequestMessage = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"ValidationRequestMessage", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public DrasaVioValidationRequest ValidationRequestMessage
        {
            get { return _ValidationRequestMessage; }
            set { _ValidationRequestMessage = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"ChallengeRequestMessage", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public DrasaVioChallengeRequest ChallengeRequestMessage
        {
            get { return _ChallengeRequestMessage; }
            set { _ChallengeRequestMessage = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"ChallengeResponsePassthruMessage", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public DrasaVioChallengeResponsePassthru ChallengeResponsePassthruMessage
        {
            get { return _ChallengeResponsePassthruMessage; }
            set { _ChallengeResponsePassthruMessage = value; }
        }

        /// <summary>
        /// PlainPassword and NewPlainPassword travel as ordinary protobuf strings inside the
        /// envelope. This class applies no encoding of its own to them.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"PlainPassword", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string PlainPassword
        {
            get { return _PlainPassword; }
            set { _PlainPassword = value; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"PrivateId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string PrivateId
        {
            get { return _PrivateId; }
            set { _PrivateId = value; }
        }

        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"Domain", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Domain
        {
            get { return _Domain; }
            set { _Domain = value; }
        }

        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"NewPlainPassword", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string NewPlainPassword
        {
            get { return _NewPlainPassword; }
            set { _NewPlainPassword = value; }
        }

        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"AddCredentialRequestMessage", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public DrasaVioAddCredentialRequest AddCredentialRequestMessage
        {
            get { return _AddCredentialRequestMessage; }
            set { _AddCredentialRequestMessage = value; }
        }

        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"GetCredentialRequestMessage", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public DrasaVioGetCredentialRequest GetCredentialRequestMessage
        {
            get { return _GetCredentialRequestMessage; }
            set { _GetCredentialRequestMessage = value; }
        }

        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"SettingsRequestMessage", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public DrasaVioSettingsRequest SettingsRequestMessage
        {
            get { return _SettingsRequestMessage; }
            set { _SettingsRequestMessage = value; }
        }

        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"HashValidationRequestMessage", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public DrasaVioHashValidationRequest HashValidationRequestMessage
        {
            get { return _HashValidationRequestMessage; }
            set { _HashValidationRequestMessage = value; }
        }

        /// <summary>
        /// The tags jump from 12 to 15 at this member.
        /// </summary>
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"KeyRequestMessage", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public DrasaVioKeyRequest KeyRequestMessage
        {
            get { return _KeyRequestMessage; }
            set { _KeyRequestMessage = value; }
        }

        /// <summary>
        /// A value equal to pmo_unused is not written, and TwosComplement sends any other value as
        /// its numeric varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name = @"PMOtype", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(DrasaVioPasswordManagementOperation.pmo_unused)]
        public DrasaVioPasswordManagementOperation PMOtype
        {
            get { return _PMOtype; }
            set { _PMOtype = value; }
        }

        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name = @"NtlmValidationRequestMessage", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public DrasaVioNtlmValidationRequest NtlmValidationRequestMessage
        {
            get { return _NtlmValidationRequestMessage; }
            set { _NtlmValidationRequestMessage = value; }
        }

        [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name = @"ComputeNTOWFv2RequestMessage", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public DrasaVioComputeNTOWFv2Request ComputeNTOWFv2RequestMessage
        {
            get { return _ComputeNTOWFv2RequestMessage; }
            set { _ComputeNTOWFv2RequestMessage = value; }
        }

        /// <summary>
        /// The same rule as for PMOtype applies: df_unused is left off the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name = @"DomainFlexibility", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(DrasaVioDomainFlexibility.df_unused)]
        public DrasaVioDomainFlexibility DomainFlexibility
        {
            get { return _DomainFlexibility; }
            set { _DomainFlexibility = value; }
        }

        [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name = @"TestPasswordHashHashRequestMessage", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public DrasaVioTestPasswordHashHashRequest TestPasswordHashHashRequestMessage
        {
            get { return _TestPasswordHashHashRequestMessage; }
            set { _TestPasswordHashHashRequestMessage = value; }
        }

        [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name = @"LookupRequestMessage", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public DrasaVioLookupRequest LookupRequestMessage
        {
            get { return _LookupRequestMessage; }
            set { _LookupRequestMessage = value; }
        }

        [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name = @"GetHmacResponsesRequestMessage", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public DrasaVioGetHmacResponsesRequest GetHmacResponsesRequestMessage
        {
            get { return _GetHmacResponsesRequestMessage; }
            set { _GetHmacResponsesRequestMessage = value; }
        }

        [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name = @"SSPIRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public DrasaVioSSPIRequest SSPIRequest
        {
            get { return _SSPIRequest; }
            set { _SSPIRequest = value; }
        }

        [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name = @"ServerNameRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public DrasaVioServerNameRequest ServerNameRequest
        {
            get { return _ServerNameRequest; }
            set { _ServerNameRequest = value; }
        }

        /// <summary>
        /// Tag 26 is skipped between this member and the next one.
        /// </summary>
        [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name = @"YubikeyChallengeResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public DrasaVioYubikeyChallengeResponse YubikeyChallengeResponse
        {
            get { return _YubikeyChallengeResponse; }
            set { _YubikeyChallengeResponse = value; }
        }

        [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name = @"GetActiveAuthenticationProcessRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public DrasaVioGetActiveAuthenticationProcessesRequest GetActiveAuthenticationProcessRequest
        {
            get { return _GetActiveAuthenticationProcessRequest; }
            set { _GetActiveAuthenticationProcessRequest = value; }
        }

        [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name = @"RPCClientNameOffer", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public DrasaVioRPCClientNameOffer RPCClientNameOffer
        {
            get { return _RPCClientNameOffer; }
            set { _RPCClientNameOffer = value; }
        }

        /// <summary>
        /// Tag 29 is not used, and numbering resumes at 30.
        /// </summary>
        [global::ProtoBuf.ProtoMember(30, IsRequired = false, Name = @"GetOtpRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public DrasaVioGetOtpRequest GetOtpRequest
        {
            get { return _GetOtpRequest; }
            set { _GetOtpRequest = value; }
        }

        /// <summary>
        /// From here on the attributes give only the tag, so protobuf-net uses the property name
        /// and the default data format. There is no DefaultValue either, but a null reference is
        /// still not written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(31, IsRequired = false)]
        public DrasaVioProvisionTokenRequest ProvisionTokenRequest
        {
            get { return _ProvisionTokenRequest; }
            set { _ProvisionTokenRequest = value; }
        }

        [global::ProtoBuf.ProtoMember(32, IsRequired = false)]
        public DrasaVioIsDrasaVioUserRequest IsDrasaVioUserRequest
        {
            get { return _IsDrasaVioUserRequest; }
            set { _IsDrasaVioUserRequest = value; }
        }

        [global::ProtoBuf.ProtoMember(33, IsRequired = false)]
        public DrasaVioGetUserPinRequest GetUserPinRequest
        {
            get { return _GetUserPinRequest; }
            set { _GetUserPinRequest = value; }
        }

        [global::ProtoBuf.ProtoMember(34, IsRequired = false)]
        public DrasaVioSetUserPinRequest SetUserPinRequest
        {
            get { return _SetUserPinRequest; }
            set { _SetUserPinRequest = value; }
        }

        [global::ProtoBuf.ProtoMember(35, IsRequired = false)]
        public DrasaVioListTokensRequest ListTokensRequest
        {
            get { return _ListTokensRequest; }
            set { _ListTokensRequest = value; }
        }

        [global::ProtoBuf.ProtoMember(36, IsRequired = false)]
        public DrasaVioDisableTokenRequest DisableTokenRequest
        {
            get { return _DisableTokenRequest; }
            set { _DisableTokenRequest = value; }
        }

        [global::ProtoBuf.ProtoMember(37, IsRequired = false)]
        public DrasaVioNUnitOperationRequest NUnitOperationRequest
        {
            get { return _NUnitOperationRequest; }
            set { _NUnitOperationRequest = value; }
        }

        [global::ProtoBuf.ProtoMember(38, IsRequired = false)]
        public DrasaVioCacheOutOfBandOTPRequest CacheOutOfBandOTPRequest
        {
            get { return _CacheOutOfBandOTPRequest; }
            set { _CacheOutOfBandOTPRequest = value; }
        }

        /// <summary>
        /// These are auto-properties with no named backing field in the list above. protobuf-net
        /// reads and writes them like the other members.
        /// </summary>
        [global::ProtoBuf.ProtoMember(39, IsRequired = false)]
        public DrasaVioGetUPNMapRequest GetUPNMapRequest
        {
            get;
            set;
        }


        [global::ProtoBuf.ProtoMember(40, IsRequired = false)]
        public DrasaVioSetUPNMapRequest SetUPNMapRequest
        {
            get;
            set;
        }

        [global::ProtoBuf.ProtoMember(41, IsRequired = false)]
        public DrasaVioNLCacheLookupRequest NLCacheLookupRequest
        {
            get;
            set;
        }

        /// <summary>
        /// Tag 42 is skipped before OperationId. This enum member has no DefaultValue attribute,
        /// unlike PMOtype and DomainFlexibility.
        /// </summary>
        [global::ProtoBuf.ProtoMember(43, IsRequired = false)]
        public DrasaVioOperationIds OperationId
        {
            get;
            set;
        }

        /// <summary>
        /// This carries the sender's version. Because of how DrasaVioVersion is serialized, only
        /// Major arrives.
        /// </summary>
        [global::ProtoBuf.ProtoMember(44, IsRequired = false)]
        public DrasaVioVersion MyVersion
        {
            get;
            set;
        }

        /// <summary>
        /// The envelope's unknown-field store. Tags this class does not declare, including any that
        /// arrive under the skipped numbers, are kept and written out again on reserialization.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    #endregion
}
