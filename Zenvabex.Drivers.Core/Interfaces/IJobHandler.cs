/*
 * Loads a job from a file path and reports whether one is loaded.
 */
namespace Zenvabex.Drivers.Core.Interfaces
{
    public interface IJobHandler
    {
        //properties
        bool IsJobLoaded { get; }

        //methods
        void LoadJob(string filePathAndName);
    }
}
