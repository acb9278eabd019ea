/*
 * Callback the service uses to push log text to the client, one way, without a reply.
 */
using System.ServiceModel;

namespace Intel.PVT.Common.Interfaces
{
    public interface ILoggingCallback
    {
        [OperationContract(IsOneWay = true)]
        void LoggingCallback(string msg);
    }
}
