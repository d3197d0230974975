/*
 * Declares one parameterless void Unsubscribe method for implementing types.
 */
namespace Core.Interfaces
{
    public interface IUnsubscribe
    {
        void Unsubscribe();
    }
}
