using System.Windows;

namespace LanvoRo.WPF
{
    public partial class ProgressWindow : Window
    {
        public ProgressWindow(bool topmost)
        {
            InitializeComponent();
            Topmost = topmost;
        }
    }
}
