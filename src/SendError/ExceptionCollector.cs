using System.Windows;
using LanvoRo.LanvoRoMessageBox;

namespace LanvoRo.SendError
{
    public static class ExceptionCollector
    {
        public static void ShowError(Exception exception, string title)
        {
            MyMsgBox.Show(exception.Message, title, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
