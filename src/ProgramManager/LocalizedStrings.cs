/*
 * Exposes one static Resource instance through an instance property, so every LocalizedStrings
 * object returns the same strings.
 */
namespace ProgramManager
{
    /// <summary>
    /// Provides access to string resources.
    /// </summary>
    public class LocalizedStrings
    {
        private static Resource res = new Resource();

        public LocalizedStrings()
        {
        }

        public Resource Resource
        {
            get { return res; }
        }
    }
}
