/*
 * Holds a process-wide flag that Connection's DEBUG helper checks.
 */
namespace RenlaNia
{
    public static class Config
    {
        /// <summary>
        /// Defaults to false until the caller sets it.
        /// </summary>
        public static bool DEBUG;
    }
}
