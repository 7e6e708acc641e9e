using System;
using System.IO;

using ProtoBuf;
using ProtoBuf.Meta;

namespace Melvator.DrasaVio.Protocol
{
    /// <summary>
    /// Drasavio Protocol Introduction:
    /// 
    /// The purpose of the DrasaVio Authentication Protocol is to facilitate authentication against
    /// an DrasaVio service, with a particular focus on LDAP / Active Directory
    /// authentication. 
    /// 
    /// The DrasaVio Authentication Protocol is designed with enough flexibility to be used to
    /// authenicate against various identity sources of different credential types, with a
    /// focus on LDAP / Active Directory services. The protocol is designed to be portable so
    /// that it could be implemented in a library, service or appliance -- requiring a lot of care
    /// regarding the hosting environment requirements.
    /// 
    /// Message Definition:
    /// 
    /// Currently, the DrasaVio message is implemented in Protocol Buffers format. This enables
    /// high efficiency in payload size and a variety of language bindings.
    /// 
    /// The DrasaVio message is designed to be very flexible to accomodate different authentication
    /// credentials and IAs so as to be a framework rather than a message specification.
    /// </summary>
    public class DrasaVioProtocol
    {
        /// <summary>
        /// Basically a NOOP, initializes the ProtoBuf Stream Infrastructure.
        /// </summary>
        public virtual void Initialize()
        {
            MemoryStream msg = new MemoryStream();

            DrasaVioMessage message = new DrasaVioMessage();
            Serializer.Serialize(msg, message);
        }

        /// <summary>
        /// This method reads a message from the network stream.
        /// </summary>
        /// <param name="stream">The stream to read the message from.</param>
        /// <returns>The deserialized message.</returns>
        public virtual DrasaVioMessage ReadMessage( Stream stream )
        {
            DrasaVioMessage message;

            try
            {
                message = Serializer.Deserialize<DrasaVioMessage>(stream);
            }
            catch ( Exception e )
            {
                throw new DrasaVioProtocolException("Unable to deserialize message from stream.", e);
            }

            return message;
        }
        
        /// <summary>
        /// This method writes a message to the network stream.
        /// </summary>
        /// <param name="stream">The stream to write the message to.</param>
        /// <param name="message">The message to serialize.</param>
        public virtual void WriteMessage( Stream stream, DrasaVioMessage message)
        {
            try
            {
                Serializer.Serialize(stream, message);
            }
            catch ( Exception e )
            {
                throw new DrasaVioProtocolException("Unable to serialize message into stream.", e);
            }
        }
    }
}
