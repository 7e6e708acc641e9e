/*
 * Defines the protobuf-net messages for a name lookup. A request carries one DrasaVioUPNPair
 * holding whichever of domain, username or UPN is known, and the response returns the pair found
 * plus a lookup status. Every field is optional, so an absent field deserializes as null or its
 * default.
 */
using ProtoBuf;

namespace Melvator.DrasaVio.Protocol
{
    /// <summary>
    /// Implements a map between a UPN (or a Domain/SAM Name) and a UPN, given
    /// one of the others.
    /// </summary>
    [ProtoContract]
    public class DrasaVioUPNPair : DrasaVioMessageDataBase<DrasaVioUPNPair>
    {
        /// <summary>
        /// Field numbers 1 to 3 are the wire identity of these properties; renumbering them breaks
        /// exchange with peers built on the current numbers.
        /// </summary>
        [ProtoMember(1, IsRequired = false)]
        public string Domain { get; set; }
        [ProtoMember(2, IsRequired = false)]
        public string Username { get; set; }
        [ProtoMember(3, IsRequired = false)]
        public string UPN { get; set; }
    }

    /// <summary>
    /// Implements a request to find a UPN using a username, or the reverse, if present.
    /// The UPN should be used to filter accordingly - i.e. if a givenname.username
    /// and domainname.SAM name are present, and do not match, refuse the operation
    /// with an error.
    /// </summary>
    [ProtoContract]
    public class DrasaVioGetUPNMapRequest : DrasaVioMessageDataBase<DrasaVioGetUPNMapRequest>
    {
        private DrasaVioUPNPair pair;
        [ProtoMember(1, IsRequired = false)]
        public DrasaVioUPNPair Find {
            get { return pair;}
            set { pair = value; }
        }
    }

    /// <summary>
    /// Implements a response, giving the name pairing that was found,
    /// or a status, which might be not found or an error.
    /// </summary>
    [ProtoContract]
    public class DrasaVioGetUPNMapResponse : DrasaVioMessageDataBase<DrasaVioGetUPNMapResponse>
    {
        [ProtoMember(1, IsRequired = false)]
        public DrasaVioUPNPair Found { get; set; }
        /// <summary>
        /// Status travels alongside Found, so a not-found or error result can arrive with Found
        /// left null.
        /// </summary>
        [ProtoMember(2, IsRequired = false)]
        public DrasaVioLookupStatus Status { get; set; }
    }
}
