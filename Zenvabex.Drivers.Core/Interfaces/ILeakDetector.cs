/*
 * Leak detector contract: query the DetectorStatus, read the leak value, start and stop a cycle,
 * toggle sniffing mode, and clear an error.
 */
using Zenvabex.Drivers.Core.Interfaces.ConnectionHandling;
using Zenvabex.Drivers.Core.Model;

namespace Zenvabex.Drivers.Core.Interfaces
{
    public interface ILeakDetector : IConnection
    {
        DetectorStatus GetStatus();

        //read & write methods
        double ReadLeak();

        void StartCycle();

        void StopCycle();

        void ActivateSniffingMode();

        void DeactivateSniffingMode();

        void ClearError();
    }
}
