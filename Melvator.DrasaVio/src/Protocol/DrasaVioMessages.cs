/*
 * Defines the envelope that protocol exchanges travel in, plus two payload types of its own.
 * DrasaVioMessage holds at most one payload in a single field. Each typed property reads that
 * field back only when the runtime type matches, and writes it through SetMessage. As a result
 * protobuf-net emits just the one non-null payload member, and on reading it fills whichever
 * member the wire carries. Operation ids and the cache flag live in separate fields beside the
 * payload. Clone copies the payload and the ids, and Accept forwards a visitor to the payload,
 * which picks its own Visit method.
 */
namespace Melvator.DrasaVio.Protocol
{
    using System;
    using System.Text;
    using ProtoBuf;
    using ByteUtil = Melvator.Util.ByteUtil;
    using CloneUtil = Melvator.Util.CloneUtil;

    /// <summary>
    /// This class represents a generic DrasaVio protocol buffer message.  It provides
    /// member variables which hold messages that should be inherited from the
    /// <see cref="IDrasaVioMessageData"/> interface.  These variables are annotated with Protocol
    /// Buffer message information indicating that we support full polymorphism in
    /// our message design.
    /// </summary>
    [ProtoContract]
    public class DrasaVioMessage : System.ICloneable
    {
    #region Implementation of polymorphic, serializable DrasaVio protocol messages.

        /// <summary>
        /// The single slot behind every typed payload property (tags 1 to 46 except 36). Assigning
        /// any of those properties replaces what is stored here.
        /// </summary>
        private IDrasaVioMessageData message = null;
        /// <summary>
        /// Kept apart from the payload, so operation ids travel alongside whatever payload is set.
        /// SetMessage never touches this field and Accept never visits it.
        /// </summary>
        private DrasaVioOperationIds ids;
        /// <summary>
        /// Also independent of the payload slot; tag 47 carries it on the wire and it is false
        /// until set.
        /// </summary>
        private bool mayCache;

        /// <summary>
        /// Returns the type of message this class is carrying.
        /// </summary>
        public Type MessageType
        {
            // Reports the runtime type of the payload, for example DrasaVioKeyRequest after
            // KeyRequestMessage is set. It is null when nothing has been set or when a setter was
            // given null.
            get
            {
                if (this.message != null)
                {
                    // GetType gives the concrete class, so a payload of a derived class reports
                    // that class, not the property it was set through.
                    return this.message.GetType();
                }

                return null;
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioProvisionRequest"/> message.
        /// </summary>
        [ProtoMember(1)]
        public DrasaVioProvisionRequest ProvisionRequestMessage
        {
            // Every payload getter has this shape: GetAs yields the payload only if it is of the
            // requested type, otherwise null. Reading a property for a type that is not being
            // carried therefore never throws.
            get
            {
                return GetAs<DrasaVioProvisionRequest>();
            }

            // Every payload setter has this shape: the value goes into the one shared slot.
            // Setting ProvisionRequestMessage and then ProvisionResponseMessage leaves only the
            // response, and ProvisionRequestMessage reads null afterwards.
            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioProvisionResponse"/> message.
        /// </summary>
        [ProtoMember(2)]
        public DrasaVioProvisionResponse ProvisionResponseMessage
        {
            get
            {
                return GetAs<DrasaVioProvisionResponse>();
            }

            // Assigning null here also clears the slot, whatever type it held, and logs the
            // overwrite warning if something was there.
            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioValidationRequest"/> message.
        /// </summary>
        [ProtoMember(3)]
        public DrasaVioValidationRequest ValidationRequestMessage
        {
            get
            {
                return GetAs<DrasaVioValidationRequest>();
            }

            // During deserialization protobuf-net calls this setter when field 3 arrives. If a
            // stream carried two payload fields, the one applied last would remain, and SetMessage
            // would trace a warning.
            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioValidationResponse"/> message.
        /// </summary>
        [ProtoMember(4)]
        public DrasaVioValidationResponse ValidationResponseMessage
        {
            get
            {
                return GetAs<DrasaVioValidationResponse>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioKeyRequest"/> message.
        /// </summary>
        [ProtoMember(5)]
        public DrasaVioKeyRequest KeyRequestMessage
        {
            get
            {
                return GetAs<DrasaVioKeyRequest>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioKeyResponse"/> message.
        /// </summary>
        [ProtoMember(6)]
        public DrasaVioKeyResponse KeyResponseMessage
        {
            get
            {
                return GetAs<DrasaVioKeyResponse>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioErrorMessage"/> message.
        /// </summary>
        [ProtoMember(7)]
        public DrasaVioErrorMessage ErrorMessage
        {
            // Non-null only when the payload is a DrasaVioErrorMessage, so testing it for null
            // tells an error payload apart from any other.
            get
            {
                return GetAs<DrasaVioErrorMessage>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioSettingsRequest"/> message.
        /// </summary>
        [ProtoMember(8)]
        public DrasaVioSettingsRequest SettingsRequestMessage
        {
            get
            {
                return GetAs<DrasaVioSettingsRequest>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioSettingsResponse"/> message.
        /// </summary>
        [ProtoMember(9)]
        public DrasaVioSettingsResponse SettingsResponseMessage
        {
            get
            {
                return GetAs<DrasaVioSettingsResponse>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioHashValidationRequest"/> message.
        /// </summary>
        [ProtoMember(10)]
        public DrasaVioHashValidationRequest HashValidationRequestMessage
        {
            get
            {
                return GetAs<DrasaVioHashValidationRequest>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioHashValidationResponse"/> message.
        /// </summary>
        [ProtoMember(11)]
        public DrasaVioHashValidationResponse HashValidationResponseMessage
        {
            get
            {
                return GetAs<DrasaVioHashValidationResponse>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioMsChap2ValidationRequest"/> message.
        /// </summary>
        [ProtoMember(12)]
        public DrasaVioMsChap2ValidationRequest MsChap2ValidationRequestMessage
        {
            get
            {
                return GetAs<DrasaVioMsChap2ValidationRequest>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioMsChap2ValidationResponse"/> message.
        /// </summary>
        [ProtoMember(13)]
        public DrasaVioMsChap2ValidationResponse MsChap2ValidationResponseMessage
        {
            get
            {
                return GetAs<DrasaVioMsChap2ValidationResponse>();
            }
            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioNtlmValidationRequest"/> message.
        /// </summary>
        [ProtoMember(14)]
        public DrasaVioNtlmValidationRequest NtlmValidationRequestMessage
        {
            get
            {
                return GetAs<DrasaVioNtlmValidationRequest>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioNtlmValidationResponse"/> message.
        /// </summary>
        [ProtoMember(15)]
        public DrasaVioNtlmValidationResponse NtlmValidationResponsMessage
        {
            get
            {
                return GetAs<DrasaVioNtlmValidationResponse>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds an encoded and HMAC'd DrasaVioMessage.
        /// </summary>
        [ProtoMember(16)]
        public DrasaVioSecureMessage SecureMessage
        {
            // SecureDrasaVioProtocol.ReadMessage checks this for null to reject envelopes that
            // were not wrapped, and its WriteMessage sets it on a fresh outer envelope.
            get
            {
                return GetAs<DrasaVioSecureMessage>();
            }

            // Shares the single slot like the others, so an outer envelope holding a secure
            // wrapper carries no other payload. The wrapped message sits inside the wrapper as
            // bytes.
            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds an <see cref="DrasaVioNpsRadiusMessage"/> message.
        /// </summary>
        [ProtoMember(17)]
        public DrasaVioNpsRadiusMessage NpsRadiusMessage
        {
            get
            {
                return GetAs<DrasaVioNpsRadiusMessage>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioLookupRequest"/> message.
        /// </summary>
        [ProtoMember(18)]
        public DrasaVioLookupRequest LookupRequestMessage
        {
            get
            {
                return GetAs<DrasaVioLookupRequest>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioLookupResponse"/> message.
        /// </summary>
        [ProtoMember(19)]
        public DrasaVioLookupResponse LookupResponseMessage
        {
            get
            {
                return GetAs<DrasaVioLookupResponse>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioGetHmacResponsesRequest"/> message.
        /// </summary>
        [ProtoMember(20)]
        public DrasaVioGetHmacResponsesRequest GetHmacResponsesRequestMessage
        {
            get
            {
                return GetAs<DrasaVioGetHmacResponsesRequest>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioGetHmacResponsesResponse"/> message.
        /// </summary>
        [ProtoMember(21)]
        public DrasaVioGetHmacResponsesResponse GetHmacResponsesResponseMessage
        {
            get
            {
                return GetAs<DrasaVioGetHmacResponsesResponse>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioRetrieveDpapiKeyRequest"/> message.
        /// </summary>
        [ProtoMember(22)]
        public DrasaVioRetrieveDpapiKeyRequest RetrieveDpapiKeyRequestMessage
        {
            get
            {
                return GetAs<DrasaVioRetrieveDpapiKeyRequest>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioRetrieveDpapiKeyResponse"/> message.
        /// </summary>
        [ProtoMember(23)]
        public DrasaVioRetrieveDpapiKeyResponse RetrieveDpapiKeyResponseMessage
        {
            get
            {
                return GetAs<DrasaVioRetrieveDpapiKeyResponse>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioSetDpapiKeysRequest"/> message.
        /// </summary>
        [ProtoMember(24)]
        public DrasaVioSetDpapiKeysRequest SetDpapiKeysRequestMessage
        {
            get
            {
                return GetAs<DrasaVioSetDpapiKeysRequest>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioGetHashRequest"/> message.
        /// </summary>
        [ProtoMember(25)]
        public DrasaVioGetHashRequest GetHashRequestMessage
        {
            get
            {
                return GetAs<DrasaVioGetHashRequest>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioGetHashResponse"/> message.
        /// </summary>
        [ProtoMember(26)]
        public DrasaVioGetHashResponse GetHashResponseMessage
        {
            get
            {
                return GetAs<DrasaVioGetHashResponse>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioCacheKeyMappingRequest"/> message.
        /// </summary>
        [ProtoMember(27)]
        public DrasaVioCacheKeyMappingRequest CacheKeyMappingRequestMessage
        {
            get
            {
                return GetAs<DrasaVioCacheKeyMappingRequest>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioLogEventRequest"/> message.
        /// </summary>
        [ProtoMember(28)]
        public DrasaVioLogEventRequest LogEventRequestMessage
        {
            get
            {
                return GetAs<DrasaVioLogEventRequest>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioSetComputerLocation"/> message.
        /// </summary>
        [ProtoMember(29)]
        public DrasaVioSetComputerLocation SetComputerLocationMessage
        {
            get
            {
                // The same slot also answers GetComputersRequestMessage and
                // GetComputersResponseMessage, so at most one of the three is non-null at a time.
                return GetAs<DrasaVioSetComputerLocation>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioGetComputersRequest"/> message.
        /// </summary>
        [ProtoMember(30)]
        public DrasaVioGetComputersRequest GetComputersRequestMessage
        {
            get
            {
                return GetAs<DrasaVioGetComputersRequest>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioGetComputersResponse"/> message.
        /// </summary>
        [ProtoMember(31)]
        public DrasaVioGetComputersResponse GetComputersResponseMessage
        {
            get
            {
                return GetAs<DrasaVioGetComputersResponse>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioGetOtpRequest"/> message.
        /// </summary>
        [ProtoMember(32)]
        public DrasaVioGetOtpRequest GetOtpRequestMessage
        {
            get
            {
                return GetAs<DrasaVioGetOtpRequest>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioGetOtpResponse"/> message.
        /// </summary>
        [ProtoMember(33)]
        public DrasaVioGetOtpResponse GetOtpResponseMessage
        {
            get
            {
                return GetAs<DrasaVioGetOtpResponse>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioProvisionTokenRequest"/> message.
        /// </summary>
        [ProtoMember(34)]
        public DrasaVioProvisionTokenRequest ProvisionTokenRequestMessage
        {
            get
            {
                return GetAs<DrasaVioProvisionTokenRequest>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioProvisionTokenResponse"/> message.
        /// </summary>
        [ProtoMember(35)]
        public DrasaVioProvisionTokenResponse ProvisionTokenResponseMessage
        {
            get
            {
                return GetAs<DrasaVioProvisionTokenResponse>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioOperationIds"/> message.
        /// </summary>
        [ProtoMember(36)]
        public DrasaVioOperationIds OperationIds
        {
            // Unlike the payload properties, this reads the separate ids field, so it returns
            // whatever was stored regardless of the payload type.
            get
            {
                return ids;
            }

            // Setting ids never disturbs the payload and raises no overwrite warning.
            set
            {
                ids = value;
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioGetUserPinRequest"/> message.
        /// </summary>
        [ProtoMember(37)]
        public DrasaVioGetUserPinRequest GetUserPinRequestMessage
        {
            get
            {
                return GetAs<DrasaVioGetUserPinRequest>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioGetUserPinResponse"/> message.
        /// </summary>
        [ProtoMember(38)]
        public DrasaVioGetUserPinResponse GetUserPinResponseMessage
        {
            get
            {
                return GetAs<DrasaVioGetUserPinResponse>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioSetUserPinRequest"/> message.
        /// </summary>
        [ProtoMember(39)]
        public DrasaVioSetUserPinRequest SetUserPinRequestMessage
        {
            get
            {
                return GetAs<DrasaVioSetUserPinRequest>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioListTokensRequest"/> message.
        /// </summary>
        [ProtoMember(40)]
        public DrasaVioListTokensRequest ListTokensRequestMessage
        {
            get
            {
                return GetAs<DrasaVioListTokensRequest>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioListTokensResponse"/> message.
        /// </summary>
        [ProtoMember(41)]
        public DrasaVioListTokensResponse ListTokensResponseMessage
        {
            get
            {
                return GetAs<DrasaVioListTokensResponse>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioDisableTokenRequest"/> message.
        /// </summary>
        [ProtoMember(42)]
        public DrasaVioDisableTokenRequest DisableTokenRequestMessage
        {
            get
            {
                return GetAs<DrasaVioDisableTokenRequest>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioDisableTokenResponse"/> message.
        /// </summary>
        [ProtoMember(43)]
        public DrasaVioDisableTokenResponse DisableTokenResponseMessage
        {
            get
            {
                return GetAs<DrasaVioDisableTokenResponse>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioGetUPNMapRequest"/> message.
        /// </summary>
        [ProtoMember(44)]
        public DrasaVioGetUPNMapRequest GetUPNMapRequest
        {
            get
            {
                return GetAs<DrasaVioGetUPNMapRequest>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioGetUPNMapResponse"/> message.
        /// </summary>
        [ProtoMember(45)]
        public DrasaVioGetUPNMapResponse GetUPNMapResponse
        {
            get
            {
                return GetAs<DrasaVioGetUPNMapResponse>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Holds a <see cref="DrasaVioSetUPNMapRequest"/> message.
        /// </summary>
        [ProtoMember(46)]
        public DrasaVioSetUPNMapRequest SetUPNMapRequest
        {
            get
            {
                return GetAs<DrasaVioSetUPNMapRequest>();
            }

            set
            {
                this.SetMessage(value);
            }
        }

        /// <summary>
        /// Is the message allowed to be cached.
        /// </summary>
        [ProtoMember(47)]
        public bool MayCache
        {
            get
            {
                return mayCache;
            }

            set
            {
                mayCache = value;
            }
        }

        /// <summary>
        /// Overloaded ToString.
        /// </summary>
        public override string ToString()
        {
            // Shows only the payload type, not its fields. Convert.ToString turns a null type into
            // empty brackets. One holding a key request prints the full type name, as in
            // "DrasaVioMessage [Melvator.DrasaVio.Protocol.DrasaVioKeyRequest]".
            return "DrasaVioMessage [" + Convert.ToString(this.MessageType) + "]";
        }

    #endregion

        /// <summary>
        /// Typed read of the payload slot, used by every payload getter. The is-test accepts the
        /// payload when its runtime type is T or derives from it. Anything else, including an empty
        /// slot, gives null instead of an InvalidCastException.
        /// </summary>
        private T GetAs<T>()
            where T : class, IDrasaVioMessageData
        {
            T result;
            // The is-test is false for a null slot, so an empty envelope falls through to null.
            if (this.message is T)
            {
                result = (T)message;
            }
            else
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Stores any IDrasaVioMessageData, including null, as the one payload. It is internal, so
        /// only code in this assembly can call it outside the typed setters. An existing payload is
        /// replaced, not merged, after a trace warning that formats both objects through their
        /// ToString; a DrasaVioErrorMessage, for instance, shows its code, message and data.
        /// </summary>
        internal void SetMessage(IDrasaVioMessageData o)
        {
            // The warning fires whenever a payload is present, even if o is the same object or
            // null.
            if (this.message != null)
            {
                System.Diagnostics.Trace.TraceWarning(
                    "A message of type {0} has been overwritten by a message of type {1}.",
                    this.message,
                    o);
            }

            this.message = o;
        }

        /// <summary>
        /// Routes untyped clones to the typed Clone, so both calls give the same copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Clones this message instance, and all message data it contains.
        /// </summary>
        /// <returns>A deep copy of the <see cref="DrasaVioMessage"/>
        /// message instance, and all message data within.</returns>
        public DrasaVioMessage Clone()
        {
            // The operation ids get their own copy too, so changing the clone's ids leaves the
            // original's alone.
            DrasaVioMessage result = (DrasaVioMessage)this.MemberwiseClone();
            // The payload goes through CloneUtil.SafeClone. The member-wise copy above has already
            // carried over mayCache.
            result.message = CloneUtil.SafeClone(this.message);
            // DrasaVioOperationIds.Clone is member-wise, which is enough because its fields are an
            // immutable string and a nullable long. A null ids stays null.
            result.ids = this.ids == null ? null : this.ids.Clone();

            return result;
        }

        /// <summary>
        /// Double dispatch: the payload's own Accept picks the Visit method for its type, so a
        /// DrasaVioErrorMessage calls VisitError. An empty envelope visits nothing. The ids are
        /// never passed on, so DrasaVioOperationIds.Accept is not reached from here.
        /// </summary>
        public void Accept(IMessageVisitor visitor)
        {
            if (this.message != null)
            {
                // The visit method receives the stored payload object itself, not a copy, so
                // changes the visitor makes show in this envelope.
                this.message.Accept(visitor);
            }
        }
    }

    /// <summary>
    /// Error payload with a numeric code, text and optional raw bytes, carried under tag 7 and
    /// visited through VisitError.
    /// </summary>
    [ProtoContract]
    public class DrasaVioErrorMessage : IDrasaVioMessageData, ICloneable
    {
        private long code;
        /// <summary>
        /// Unrelated to DrasaVioMessage's payload field of the same name; here it is the error
        /// text.
        /// </summary>
        private string message;
        private byte[] data;

        [ProtoMember(1)]
        public long Code
        {
            get
            {
                return code;
            }

            set
            {
                code = value;
            }
        }

        [ProtoMember(2)]
        public string Message
        {
            get
            {
                return message;
            }

            set
            {
                message = value;
            }
        }

        /// <summary>
        /// Raw bytes. ToString renders them through ByteUtil.ToSafeHexString, and Clone gives the
        /// clone a SafeClone result of them.
        /// </summary>
        [ProtoMember(3)]
        public byte[] Data
        {
            get
            {
                return data;
            }

            set
            {
                data = value;
            }
        }

        /// <summary>
        /// With code 5, message "denied" and data, this gives "DrasaVioErrorMessage [Code=5;
        /// Message=denied; Data=&lt;hex&gt;]".
        /// </summary>
        public override string ToString()
        {
            return new StringBuilder("DrasaVioErrorMessage [")
                .Append("Code=").Append(this.code)
                .Append("; Message=").Append(this.message)
                .Append("; Data=").Append(ByteUtil.ToSafeHexString(this.data))
                .Append("]").ToString();
        }

        public DrasaVioErrorMessage Clone()
        {
            DrasaVioErrorMessage result = (DrasaVioErrorMessage)this.MemberwiseClone();
            // Only data needs SafeClone. The code is a value and the message is an immutable
            // string, so the member-wise copy already separates them; result.data still referenced
            // the original array at this point.
            result.data = CloneUtil.SafeClone(result.data);

            return result;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        public void Accept(IMessageVisitor visitor)
        {
            visitor.VisitError(this);
        }
    }

    /// <summary>
    /// Pairs a connection id string with an optional operation number. It is stored in
    /// DrasaVioMessage's own ids field under tag 36, not as its payload.
    /// </summary>
    [ProtoContract]
    public class DrasaVioOperationIds : IDrasaVioMessageData, ICloneable
    {
        private string connectionId;
        /// <summary>
        /// Nullable, so an operation number that was never set stays distinct from zero; with
        /// IsRequired false, a null value is left off the wire.
        /// </summary>
        private long? operationId;

        /// <summary>
        /// Optional on the wire, so a null ConnectionId is simply omitted.
        /// </summary>
        [ProtoMember(1, IsRequired = false)]
        public string ConnectionId
        {
            get
            {
                return connectionId;
            }

            set
            {
                connectionId = value;
            }
        }

        [ProtoMember(2, IsRequired = false)]
        public long? OperationId
        {
            get
            {
                return operationId;
            }

            set
            {
                operationId = value;
            }
        }

        /// <summary>
        /// ConnectionId "c1" with OperationId 42 gives "DrasaVioOperationIds [ConnectionId=c1;
        /// OperationId=42]". A null OperationId appends nothing after the equals sign.
        /// </summary>
        public override string ToString()
        {
            return new StringBuilder("DrasaVioOperationIds [")
                .Append("ConnectionId=").Append(this.connectionId)
                .Append("; OperationId=").Append(this.operationId)
                .Append("]").ToString();
        }

        /// <summary>
        /// A member-wise copy is a full copy here, because both fields are an immutable string and
        /// a nullable value type.
        /// </summary>
        public DrasaVioOperationIds Clone()
        {
            return (DrasaVioOperationIds)MemberwiseClone();
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Throws NotSupportedException on any call. DrasaVioMessage.Accept dispatches only its
        /// payload, never the ids, so visitors do not arrive here through the envelope.
        /// </summary>
        public void Accept(IMessageVisitor visitor)
        {
            throw new NotSupportedException();
        }
    }
}
