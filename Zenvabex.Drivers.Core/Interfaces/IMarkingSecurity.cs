/*
 * Marking safety inputs (part present, hand safe, part locked) plus electro-valve on and off
 * control.
 */
namespace Zenvabex.Drivers.Core.Interfaces
{
    public interface IMarkingSecurity : Core.Interfaces.ConnectionHandling.IConnection
    {
        bool IsPartPresent();

        bool IsHandSafe();

        bool IsPartLock();

        void ActivateElectroValve();

        void DeactivateElectroValve();
    }
}
