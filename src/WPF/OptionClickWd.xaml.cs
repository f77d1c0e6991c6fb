using System.Windows;

namespace LanvoRo.WPF
{
    /// <summary>
    /// Asks whether the picked elements are to be joined or unjoined.
    /// </summary>
    public partial class OptionClickWd : Window
    {
        public OptionClickWd()
        {
            InitializeComponent();
            Icon = AppConfig.Instance.IconWindow;
        }

        public bool JoinCmd => RbJoin.IsChecked == true;
        public bool UnjoinCmd => RbUnjoin.IsChecked == true;

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
