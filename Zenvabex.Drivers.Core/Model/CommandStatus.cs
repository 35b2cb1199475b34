/*
 * Command result: executed, or not executed or invalid.
 */
namespace Zenvabex.Drivers.Core.Model
{
    public enum CommandStatus
    {
        EXECUTED,
        NOT_EXECUTED_OR_INVALID
    }
}
