using System.Diagnostics;
using System.Reflection;
using Microsoft.Win32;

namespace BrileLia.Utilities
{
    /// <summary>
    /// The program's main assembly, and its start with the user's logon
    /// </summary>
    public static class WpfAssembly
    {
        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

        public static Assembly GetMainAssembly()
        {
            return Assembly.GetEntryAssembly();
        }

        /// <summary>
        /// Starts the running program at logon, under the given name
        /// </summary>
        public static void SetAppAutoStart(string name)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(RunKey))
                key.SetValue(name, "\"" + Process.GetCurrentProcess().MainModule.FileName + "\"");
        }

        public static void RemoveAppAutoStart(string name)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(RunKey, true))
                key?.DeleteValue(name, false);
        }

        public static bool GetAppAutoStart(string name)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(RunKey))
                return key?.GetValue(name) != null;
        }
    }
}
