/*
 * A class with no members and no behavior.
 */
namespace Zenvabex.Drivers.Core.Model
{
    public class QuasarStatus
    {
    }
}
