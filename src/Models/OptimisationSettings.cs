/*
 * Declares an internal class with only an empty constructor and no state.
 */
namespace CALVILIX.Models
{
    class OptimisationSettings
    {
        public OptimisationSettings()
        {

        }
    }
}
