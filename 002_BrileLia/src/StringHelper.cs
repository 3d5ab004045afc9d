using System.IO;

namespace BrileLia
{
    public static class StringHelper
    {
        /// <summary>
        /// Joins a base folder and the parts below it to one path
        /// </summary>
        public static string BuildPath(string basePath, string[] parts)
        {
            return Path.Combine(basePath, Path.Combine(parts));
        }
    }
}
