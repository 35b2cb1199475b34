/*
 * Evaluation board contract: presence check, module ID read, and sending or receiving a local loop
 * frame.
 */
using Zenvabex.Drivers.Core.Interfaces.ConnectionHandling;

namespace Zenvabex.Drivers.Core.Interfaces
{
    public interface ISigfoxEvaluationBoard : IConnection
    {
        bool IsPresent();

        string GetModuleId();

        void SendLocalLoopFrame();

        void ReceiveLocalLoopFrame();
    }
}
