/*
 * Shared connection contract covering open, close, IsOpen, disposal, and a status event carrying
 * Opened or Closed.
 */
using Zenvabex.Drivers.Core.Model;
using System;

namespace Zenvabex.Drivers.Core.Interfaces.ConnectionHandling
{
    public interface IConnection : IDisposable
    {
        event EventHandler<ConnectionStatus> OnConnectionStatusChanged;

        //properties
        bool IsOpen { get; }

        //methods
        void CloseConnection();

        void OpenConnection();
    }
}
