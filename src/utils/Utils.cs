/*
 * Declares an empty Utils class whose only member is a parameterless constructor.
 */
namespace utils
{
    internal class Utils
    {
        public Utils()
        {
        }
    }
}
