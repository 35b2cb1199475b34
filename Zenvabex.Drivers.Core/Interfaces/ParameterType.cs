/*
 * Parameter direction: Input (the default zero value), Output or InputOutput.
 */
namespace Zenvabex.Drivers.Core.Interfaces
{
    public enum ParameterType
    {
        Input,
        Output,
        InputOutput
    }
}
