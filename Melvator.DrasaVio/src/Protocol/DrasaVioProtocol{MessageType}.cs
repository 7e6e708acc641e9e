namespace Melvator.DrasaVio.Protocol
{
    using System;
    using System.IO;

    using ProtoBuf;

    /// <summary>
    /// Serializes and deserializes <see cref="DrasaVioMessage"/> instances over
    /// a stream.
    /// </summary>
    public class DrasaVioProtocol<MessageType> 
        where MessageType : new()
    {
        /// <summary>
        /// Serializes a throwaway default instance once so protobuf-net builds its model for the
        /// type before the first real message.
        /// </summary>
        public virtual void Initialize()
        {
            Serializer.Serialize(new MemoryStream(), new MessageType());
        }

        /// <summary>
        /// Reads a <see cref="DrasaVioMessage"/> from the specified stream.
        /// </summary>
        /// <param name="stream">The stream from which to read the message.</param>
        /// <returns>An <see cref="DrasaVioMessage"/> read from the stream.</returns>
        public virtual MessageType ReadMessage(Stream stream)
        {
            try
            {
                // Deserialize reads to the end of the stream, so the stream must hold exactly one
                // message.
                return Serializer.Deserialize<MessageType>(stream);
            }
            catch (Exception e)
            {
                // Unable to deserialize if the client and server don't match, or the 
                // stream is busted.  
                throw new DrasaVioProtocolException(
                    "Unable to deserialize message from stream.",
                    e);
            }
        }

        /// <summary>
        /// Writes a specified <see cref="DrasaVioMessage"/> message to a 
        /// <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">The stream to which to write the message.</param>
        /// <param name="message">The message to write to the stream.</param>
        public virtual void WriteMessage(Stream stream, MessageType message)
        {
            try
            {
                // No length prefix is written, so the reader must know where the message ends, for
                // example by the stream closing.
                Serializer.Serialize(stream, message);
            }
            catch (Exception e)
            {
                // Every serialization failure is wrapped so callers only need to catch the
                // protocol exception.
                throw new DrasaVioProtocolException(
                    "Unable to serialize message into stream.",
                    e);
            }
        }
    }
}
