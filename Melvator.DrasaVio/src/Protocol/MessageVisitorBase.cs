/*
 * Supplies a do-nothing IMessageVisitor that subclasses extend by overriding only the Visit
 * methods for the message types they handle. Each message's Accept calls back the Visit method for
 * its own type. Here every such method except VisitUnknown forwards the message to UnhandledVisit,
 * whose body is empty. A subclass can override UnhandledVisit as a single fallback for all types
 * it leaves alone, and its specific overrides take those messages before they reach the fallback.
 */
namespace Melvator.DrasaVio.Protocol {
    public class MessageVisitorBase : IMessageVisitor {
        /// <summary>
        /// This receives every visit that a subclass did not override, typed only as
        /// IDrasaVioMessageData. The default body is empty, so unhandled messages are dropped
        /// without error. An override of a Visit method that still wants the fallback must call
        /// base or UnhandledVisit itself.
        /// </summary>
        protected virtual void UnhandledVisit(IDrasaVioMessageData message) {
        }

        /// <summary>
        /// Unlike the other visits, this one does not call UnhandledVisit, and an override of
        /// UnhandledVisit will not see unknown messages. The parameter is DrasaVioMessage, not
        /// message data.
        /// </summary>
        public virtual void VisitUnknown(DrasaVioMessage message) {
        }

        /// <summary>
        /// Error messages take the same empty fallback as any other type; nothing here treats them
        /// specially.
        /// </summary>
        public virtual void VisitError(DrasaVioErrorMessage error) {
            UnhandledVisit(error);
        }

        /// <summary>
        /// DrasaVioSecureMessage is passed to UnhandledVisit like the rest, so it must itself
        /// implement IDrasaVioMessageData for this to compile.
        /// </summary>
        public virtual void VisitSecureMessage(DrasaVioSecureMessage secureMessage) {
            UnhandledVisit(secureMessage);
        }

        /// <summary>
        /// DrasaVioProvisionRequest.Accept lands here. DrasaVioProvisionTokenRequest and its
        /// response have no method in this class, because their Accept methods throw instead of
        /// calling one.
        /// </summary>
        public virtual void VisitProvisionRequest(DrasaVioProvisionRequest request) {
            UnhandledVisit(request);
        }

        /// <summary>
        /// DrasaVioProvisionResponse.Accept calls this method; without an override the response
        /// goes to UnhandledVisit.
        /// </summary>
        public virtual void VisitProvisionResponse(DrasaVioProvisionResponse response) {
            UnhandledVisit(response);
        }

        public virtual void VisitValidationRequest(DrasaVioValidationRequest request) {
            UnhandledVisit(request);
        }

        public virtual void VisitValidationResponse(DrasaVioValidationResponse response) {
            UnhandledVisit(response);
        }

        public virtual void VisitLookupRequest(DrasaVioLookupRequest request) {
            UnhandledVisit(request);
        }

        public virtual void VisitLookupResponse(DrasaVioLookupResponse response) {
            UnhandledVisit(response);
        }

        public virtual void VisitGetHmacResponsesRequest(DrasaVioGetHmacResponsesRequest request) {
            UnhandledVisit(request);
        }

        public virtual void VisitGetHmacResponsesResponse(DrasaVioGetHmacResponsesResponse response) {
            UnhandledVisit(response);
        }

        /// <summary>
        /// DrasaVioKeyRequest.Accept lands here, and DrasaVioKeyResponse.Accept calls
        /// VisitKeyResponse below.
        /// </summary>
        public virtual void VisitKeyRequest(DrasaVioKeyRequest request) {
            UnhandledVisit(request);
        }

        public virtual void VisitKeyResponse(DrasaVioKeyResponse response) {
            UnhandledVisit(response);
        }

        public virtual void VisitSettingsRequest(DrasaVioSettingsRequest request) {
            UnhandledVisit(request);
        }

        public virtual void VisitSettingsResponse(DrasaVioSettingsResponse response) {
            UnhandledVisit(response);
        }

        /// <summary>
        /// DrasaVioHashValidationRequest.Accept lands here, and
        /// DrasaVioHashValidationResponse.Accept calls the next method.
        /// </summary>
        public virtual void VisitHashValidationRequest(DrasaVioHashValidationRequest request) {
            UnhandledVisit(request);
        }

        public virtual void VisitHashValidationResponse(DrasaVioHashValidationResponse response) {
            UnhandledVisit(response);
        }

        /// <summary>
        /// DrasaVioMsChap2ValidationRequest.Accept calls this method.
        /// </summary>
        public virtual void VisitMsChap2ValidationRequest(DrasaVioMsChap2ValidationRequest request) {
            UnhandledVisit(request);
        }

        /// <summary>
        /// The parameter is named request, although its type is the response;
        /// DrasaVioMsChap2ValidationResponse.Accept is the caller.
        /// </summary>
        public virtual void VisitMsChap2ValidationResponse(DrasaVioMsChap2ValidationResponse request) {
            UnhandledVisit(request);
        }

        public virtual void VisitNtlmValidationRequest(DrasaVioNtlmValidationRequest request) {
            UnhandledVisit(request);
        }

        public virtual void VisitNtlmValidationResponse(DrasaVioNtlmValidationResponse response) {
            UnhandledVisit(response);
        }

        public virtual void VisitNpsRadiusMessage(DrasaVioNpsRadiusMessage message) {
            UnhandledVisit(message);
        }

        public virtual void VisitSelfProvisionRequest(DrasaVioSelfProvisionRequest request) {
            UnhandledVisit(request);
        }

        public virtual void VisitSelfProvisionResponse(DrasaVioSelfProvisionResponse response) {
            UnhandledVisit(response);
        }

        public virtual void VisitSetDpapiKeysRequest(DrasaVioSetDpapiKeysRequest request) {
            UnhandledVisit(request);
        }

        public virtual void VisitRetrieveDpapiKeyRequest(DrasaVioRetrieveDpapiKeyRequest request) {
            UnhandledVisit(request);
        }

        public virtual void VisitRetrieveDpapiKeyResponse(DrasaVioRetrieveDpapiKeyResponse response) {
            UnhandledVisit(response);
        }

        public virtual void VisitGetHashRequest(DrasaVioGetHashRequest request) {
            UnhandledVisit(request);
        }

        public virtual void VisitGetHashResponse(DrasaVioGetHashResponse response) {
            UnhandledVisit(response);
        }

        public virtual void VisitCacheKeyMappingRequest(DrasaVioCacheKeyMappingRequest request) {
            UnhandledVisit(request);
        }

        public virtual void VisitLogEventRequest(DrasaVioLogEventRequest request) {
            UnhandledVisit(request);
        }

        public virtual void VisitSetComputerLocation(DrasaVioSetComputerLocation request) {
            UnhandledVisit(request);
        }

        /// <summary>
        /// The method name is VisitGetComputerRequest while the parameter type is
        /// DrasaVioGetComputersRequest. Overrides must use this exact name.
        /// </summary>
        public virtual void VisitGetComputerRequest(DrasaVioGetComputersRequest request) {
            UnhandledVisit(request);
        }

        /// <summary>
        /// The same naming applies here: VisitGetComputerResponse takes
        /// DrasaVioGetComputersResponse.
        /// </summary>
        public virtual void VisitGetComputerResponse(DrasaVioGetComputersResponse response) {
            UnhandledVisit(response);
        }
    }
}
