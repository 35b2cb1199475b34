/*
 * Register access over a connection: async int reads and writes by register name, and generic sync
 * versions taking a coefficient that defaults to 1.0. It also offers a bulk reset of listed
 * registers.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zenvabex.Drivers.Core.Interfaces
{
    public interface IAutomate : ConnectionHandling.IConnection
    {
        Task<int> ReadRegister(string register);

        T ReadRegister<T>(string register, double coefficient = 1.0);

        Task WriteRegister(string register, int value);

        void WriteRegister<T>(string register, T value, double coefficient = 1.0);

        void ResetAllRegisterUsed(List<string> registers);
    }
}
