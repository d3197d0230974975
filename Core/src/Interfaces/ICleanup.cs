/*
 * Declares one parameterless void Cleanup method for implementing types.
 */
namespace Core.Interfaces
{
    public interface ICleanup
    {
        void Cleanup();
    }
}
