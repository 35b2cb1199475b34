/*
 * Button contract: poll whether it is pushed, or subscribe to push-state changes.
 */
using System;

namespace Zenvabex.Drivers.Core.Interfaces
{
    public interface IButton : Core.Interfaces.ConnectionHandling.IConnection
    {
        event EventHandler<bool> OnButtonPushedStatusChanged;

        //methods
        bool ReadIsButtonPushed();
    }
}
