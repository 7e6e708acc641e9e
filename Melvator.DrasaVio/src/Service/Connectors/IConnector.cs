/*
 * Connectors raise MessageReceived with a request message, and each handler returns a message.
 * Start and Stop control the connector.
 */
using Melvator.DrasaVio.Protocol;

namespace Melvator.DrasaVio.Service.Connectors
{
    public delegate DrasaVioMessage DrasaVioMessageHandler(DrasaVioMessage request);

    public interface IConnector
    {
        event DrasaVioMessageHandler MessageReceived;
        void Start();
        void Stop();
    };
}
