// Stand-in for the one member of Extended.Wpf.Toolkit that ZusiMelder calls (the package is not
// served here): it hands on to WPF's own message box.
using System.Windows;

namespace Xceed.Wpf.Toolkit
{
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageText, string caption, MessageBoxButton button)
        {
            return System.Windows.MessageBox.Show(messageText, caption, button);
        }
    }
}
