using System.Windows;

namespace LanvoRo.LanvoRoMessageBox
{
    public static class MyMsgBox
    {
        public static MessageBoxResult Show(string message, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return MessageBox.Show(message, caption, button, icon);
        }
    }
}
