namespace BrileLia.Utilities
{
    public static class PathHelper
    {
        /// <summary>
        /// The text without the prefix where it starts with it, else the text unchanged
        /// </summary>
        public static string StripPrefix(string text, string prefix)
        {
            return text.StartsWith(prefix, System.StringComparison.Ordinal) ? text.Substring(prefix.Length) : text;
        }
    }
}
