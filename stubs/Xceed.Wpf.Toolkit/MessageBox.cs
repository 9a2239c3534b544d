// Stand-in for the Extended WPF Toolkit, which no registry serves here: only the one member that
// FileOps and Clipboard call, handing on to WPF's own message box.
namespace Xceed.Wpf.Toolkit
{
    using System.Windows;

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return System.Windows.MessageBox.Show(messageText, caption, button, icon);
        }
    }
}
