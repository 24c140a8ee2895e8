/*
 * Declares three parameterless screen-navigation calls; each implementer decides what retry, next
 * and previous do.
 */
namespace Cyletix.Core.Modules
{
    public interface IModuleActivity
    {
        void RetryScreen();

        void NextScreen();

        void PreviousScreen();
    }
}
