using System;
using System.ComponentModel;
using Melvator.Util;
using log4net;
using ProtoBuf;

namespace Melvator.DrasaVio.Protocol {
  /// <summary>
  /// The response sent from the primary DrasaVio validator to the endpoint
  /// process.  The tranmission protocol uses Google Protocol Buffers as the
  /// serialization mechanism.  DrasaVioInfrastructureResponse contains a reponse
  /// object parameterized by the type returned.  
  /// </summary>
  [Serializable]
  [ProtoContract(Name="DrasaVioInfrastructureResponse")]
  public class DrasaVioInfrastructureResponse : IExtensible {
    /// <summary>
    /// Catch all response type for a password modification response.
    /// </summary>
    private DrasaVioProvisionResponse _PasswordManagementResponseMessage = null;
    /// <summary>
    /// Field 1 on the wire. Each reply type has a fixed field number, so a number must never be
    /// reused or renumbered once peers exist. Numbers 5, 6, 12, 13 and 34 are not used by any
    /// member here.
    /// </summary>
    [DefaultValue(null)]
    [ProtoMember(1, IsRequired=false, Name="PasswordManagementResponseMessage", DataFormat=DataFormat.Default)]
    public DrasaVioProvisionResponse PasswordManagementResponseMessage {
      get { return _PasswordManagementResponseMessage; }
      set { _PasswordManagementResponseMessage = value; }
    }

    /// <summary>
    /// Like every reply slot in this envelope, this stays null unless the sender fills it.
    /// protobuf-net writes nothing for a null member, so an unset slot costs no bytes.
    /// </summary>
    private DrasaVioValidationResponse _ValidationResponseMessage = null;
    [DefaultValue(null)]
    [ProtoMember(2, IsRequired=false, Name="ValidationResponseMessage", DataFormat=DataFormat.Default)]
    public DrasaVioValidationResponse ValidationResponseMessage {
      get { return _ValidationResponseMessage; }
      set { _ValidationResponseMessage = value; }
    }

    private DrasaVioChallengeResponse _ChallengeResponseMessage = null;
    [DefaultValue(null)]
    [ProtoMember(3, IsRequired=false, Name="ChallengeResponseMessage", DataFormat=DataFormat.Default)]
    public DrasaVioChallengeResponse ChallengeResponseMessage {
      get { return _ChallengeResponseMessage; }
      set { _ChallengeResponseMessage = value; }
    }

    private DrasaVioKeyResponse _KeyResponseMessage = null;
    [DefaultValue(null)]
    [ProtoMember(4, IsRequired=false, Name="KeyResponseMessage", DataFormat=DataFormat.Default)]
    public DrasaVioKeyResponse KeyResponseMessage {
      get { return _KeyResponseMessage; }
      set { _KeyResponseMessage = value; }
    }

    /// <summary>
    /// Field 7. A receiver can check this slot whether or not a reply slot is also set, because
    /// nothing in this class stops a sender from setting both.
    /// </summary>
    private DrasaVioErrorMessage _ErrorMessage = null;
    [System.ComponentModel.DefaultValue(null)]
    [ProtoMember(7, IsRequired=false, Name="ErrorMessage", DataFormat=DataFormat.Default)]
    public DrasaVioErrorMessage ErrorMessage {
      get { return _ErrorMessage; }
      set { _ErrorMessage = value; }
    }

    private DrasaVioAddCredentialResponse _AddCredentialResponseMessage = null;
    [System.ComponentModel.DefaultValue(null)]
    [ProtoMember(8, IsRequired=false, Name="AddCredentialResponseMessage", DataFormat=DataFormat.Default)]
    public DrasaVioAddCredentialResponse AddCredentialResponseMessage {
      get { return _AddCredentialResponseMessage; }
      set { _AddCredentialResponseMessage = value; }
    }

    private DrasaVioGetCredentialResponse _GetCredentialResponseMessage = null;
    [DefaultValue(null)]
    [ProtoMember(9, IsRequired=false, Name="GetCredentialResponseMessage", DataFormat=DataFormat.Default)]
    public DrasaVioGetCredentialResponse GetCredentialResponseMessage {
      get { return _GetCredentialResponseMessage; }
      set { _GetCredentialResponseMessage = value; }
    }

    private DrasaVioSettingsResponse _SettingsResponseMessage = null;
    [DefaultValue(null)]
    [ProtoMember(10, IsRequired=false, Name="SettingsResponseMessage", DataFormat=DataFormat.Default)]
    public DrasaVioSettingsResponse SettingsResponseMessage {
      get { return _SettingsResponseMessage; }
      set { _SettingsResponseMessage = value; }
    }


    private DrasaVioHashValidationResponse _HashValidationResponseMessage = null;
    [DefaultValue(null)]
    [ProtoMember(11, IsRequired=false, Name="HashValidationResponseMessage", DataFormat=DataFormat.Default)]
    public DrasaVioHashValidationResponse HashValidationResponseMessage {
      get { return _HashValidationResponseMessage; }
      set { _HashValidationResponseMessage = value; }
    }
    
    /// <summary>
    /// This defaults to an empty string, not null. Because DefaultValue is also "", an empty value
    /// is not written to the wire, and the receiver reads it back as "".
    /// </summary>
    private string _AugmentedPassword = ""; 
    [ProtoMember(14, IsRequired = false, Name="AugmentedPassword", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string AugmentedPassword {
      get { return _AugmentedPassword; }
      set { _AugmentedPassword = value; }
    }
    
    /// <summary>
    /// ZigZag encoding keeps small negative status codes short on the wire. Plain varint would
    /// spend ten bytes on any negative long. Both ends must agree on ZigZag for field 15, or the
    /// value decodes wrongly.
    /// </summary>
    private long _PasswordChangeStatus = (long)0;
    [ProtoMember(15, IsRequired = false, Name="PasswordChangeStatus", DataFormat = DataFormat.ZigZag)]
    [DefaultValue((long)0L)]
    public long PasswordChangeStatus {
      get { return _PasswordChangeStatus; }
      set { _PasswordChangeStatus = value; }
    }
    
    /// <summary>
    /// Field 16 uses the same ZigZag rule. A value of 0 matches the DefaultValue, so it is not
    /// written and reads back as 0.
    /// </summary>
    private long _ProgramKeyStatus = (long)0;
    [ProtoMember(16, IsRequired = false, Name="ProgramKeyStatus", DataFormat = DataFormat.ZigZag)]
    [DefaultValue((long)0L)]
    public long ProgramKeyStatus {
      get { return _ProgramKeyStatus; }
      set { _ProgramKeyStatus = value; }
    }
    
    /// <summary>
    /// Field 17 follows the same empty-string default rule as AugmentedPassword.
    /// </summary>
    private string _AugmentedNewPassword = ""; 
    [ProtoMember(17, IsRequired = false, Name="AugmentedNewPassword", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string AugmentedNewPassword {
      get { return _AugmentedNewPassword; }
      set { _AugmentedNewPassword = value; }
    }
    
    private DrasaVioPasswordHashHashResponse _PasswordHashHashResponseMessage = null;
    [DefaultValue(null)]
    [ProtoMember(18, IsRequired=false, Name="PasswordHashHashResponseMessage", DataFormat=DataFormat.Default)]
    public DrasaVioPasswordHashHashResponse PasswordHashHashResponseMessage {
      get { return _PasswordHashHashResponseMessage; }
      set { _PasswordHashHashResponseMessage = value; }
    }
    
    private DrasaVioNtlmValidationResponse _NtlmValidationResponseMessage = null;
    [DefaultValue(null)]
    [ProtoMember(19, IsRequired=false, Name="NtlmValidationResponseMessage", DataFormat=DataFormat.Default)]
    public DrasaVioNtlmValidationResponse NtlmValidationResponseMessage {
      get { return _NtlmValidationResponseMessage; }
      set { _NtlmValidationResponseMessage = value; }
    }
    
    private DrasaVioComputeNTOWFv2Response _ComputeNTOWFv2ResponseMessage = null;
    [DefaultValue(null)]
    [ProtoMember(20, IsRequired=false, Name="ComputeNTOWFv2ResponseMessage", DataFormat=DataFormat.Default)]
    public DrasaVioComputeNTOWFv2Response ComputeNTOWFv2ResponseMessage {
      get { return _ComputeNTOWFv2ResponseMessage; }
      set { _ComputeNTOWFv2ResponseMessage = value; }
    }

    private DrasaVioLookupResponse _LookupResponseMessage = null;
    [DefaultValue(null)]
    [ProtoMember(21, IsRequired = false, Name = "LookupResponseMessage", DataFormat = DataFormat.Default)]
    public DrasaVioLookupResponse LookupResponseMessage
    {
      get { return _LookupResponseMessage; }
      set { _LookupResponseMessage = value; }
    }


    private DrasaVioGetHmacResponsesResponse _GetHmacResponsesResponseMessage = null;
    [DefaultValue(null)]
    [ProtoMember(22, IsRequired = false, Name = "GetHmacResponsesResponseMessage", DataFormat = DataFormat.Default)]
    public DrasaVioGetHmacResponsesResponse GetHmacResponsesResponseMessage
    {
      get { return _GetHmacResponsesResponseMessage; }
      set { _GetHmacResponsesResponseMessage = value; }
    }


    private DrasaVioSSPIResponse _SSPIResponse = null;
    [DefaultValue(null)]
    [ProtoMember(23, IsRequired = false, Name = "SSPIResponse", DataFormat = DataFormat.Default)]
    public DrasaVioSSPIResponse SSPIResponse
    {
      get { return _SSPIResponse; }
      set { _SSPIResponse = value; }
    }


    private DrasaVioServerNameResponse _ServerNameResponse = null;
    [DefaultValue(null)]
    [ProtoMember(24, IsRequired = false, Name = "ServerNameResponse", DataFormat = DataFormat.Default)]
    public DrasaVioServerNameResponse ServerNameResponse
    {
      get { return _ServerNameResponse; }
      set { _ServerNameResponse = value; }
    }

    private DrasaVioGetActiveAuthenticationProcessesResponse   _GetActiveAuthenticationProcessesResponse = null;
    [DefaultValue(null)]
    [ProtoMember(25, IsRequired = false, Name = "GetActiveAuthenticationProcessesResponse", DataFormat = DataFormat.Default)]
    public DrasaVioGetActiveAuthenticationProcessesResponse   GetActiveAuthenticationProcessesResponse
    {
      get { return _GetActiveAuthenticationProcessesResponse; }
      set { _GetActiveAuthenticationProcessesResponse = value; }
    }


    private DrasaVioGetOtpResponse _GetOtpResponse = null;
    [DefaultValue(null)]
    [ProtoMember(26, IsRequired=false, Name="GetOtpResponse", DataFormat=DataFormat.Default)]
    public DrasaVioGetOtpResponse GetOtpResponse {
      get { return _GetOtpResponse; }
      set { _GetOtpResponse = value; }
    }


    /// <summary>
    /// From field 27 on, members give no Name or DefaultValue. They still serialize under their
    /// field number, and a null value is simply skipped.
    /// </summary>
    private DrasaVioProvisionTokenResponse _ProvisionTokenResponse = null;
    [ProtoMember(27, IsRequired = false)]
    public DrasaVioProvisionTokenResponse ProvisionTokenResponse {
      get { return _ProvisionTokenResponse; }
      set { _ProvisionTokenResponse = value; }
    }

    private DrasaVioIsDrasaVioUserResponse _IsDrasaVioUserResponse = null;
    [ProtoMember(28, IsRequired = false)]
    public DrasaVioIsDrasaVioUserResponse IsDrasaVioUserResponse {
      get { return _IsDrasaVioUserResponse; }
      set { _IsDrasaVioUserResponse = value; }
    }
  
    private DrasaVioGetUserPinResponse _GetUserPinResponse = null;
    [ProtoMember(29, IsRequired = false)]
    public DrasaVioGetUserPinResponse GetUserPinResponse {
      get { return _GetUserPinResponse; }
      set { _GetUserPinResponse = value; }
    }

    private DrasaVioListTokensResponse _ListTokensResponse = null;
    [ProtoMember(30, IsRequired = false)]
    public DrasaVioListTokensResponse ListTokensResponse {
      get { return _ListTokensResponse; }
      set { _ListTokensResponse = value; }
    }

    private DrasaVioDisableTokenResponse _DisableTokenResponse = null;
    [ProtoMember(31, IsRequired = false)]
    public DrasaVioDisableTokenResponse DisableTokenResponse {
      get { return _DisableTokenResponse; }
      set { _DisableTokenResponse = value; }
    }

    /// <summary>
    /// This is an auto-property with no backing field, but it behaves on the wire the same as the
    /// reply slots above.
    /// </summary>
    [ProtoMember(32, IsRequired = false)]
    public DrasaVioGetUPNMapResponse GetUPNMapResponse { get; set; }

    [ProtoMember(33, IsRequired = false)]
    public DrasaVioNLCacheLookupResponse NLCacheLookupResponse { get; set; }

    /// <summary>
    /// OperationId is field 35 and MyVersion is field 36. Their types are not shown, so nothing
    /// here says what value they take when they are absent from the stream.
    /// </summary>
    [ProtoMember(35, IsRequired = false)]
    public DrasaVioOperationIds OperationId { get; set; }

    [ProtoMember(36, IsRequired = false)]
    public DrasaVioVersion MyVersion { get; set; }

    /// <summary>
    /// This holds unknown fields from a newer peer. Because of it, a message can be read and
    /// re-sent without losing fields this side does not know.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) 
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
