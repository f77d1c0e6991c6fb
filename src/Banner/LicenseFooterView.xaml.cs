using System.Windows;
using System.Windows.Controls;
using LanvoRo.Banner;
using LanvoRo.LemonSqueezy;

namespace LanvoRo.Banner
{
    /// <summary>
    /// Interaction logic for LicenseFooterView.xaml
    /// </summary>
    public partial class LicenseFooterView
    {
        /// <summary>
        /// The footer stays hidden while a local licence is valid or the grace period has not
        /// expired, and it is shown only when both conditions fail.
        /// </summary>
        public LicenseFooterView()
        {
            InitializeComponent();

            if (CheckLocalLicense.CheckLicenseAndLogin() || !BannerGracePeriod.IsGracePeriodExpired()) // User have license and can use the software
            {
                // Hide Footer
                Visibility = Visibility.Collapsed;
            }
            else // Person just use for trial period so have to buy the app license
            {
                // Show Footer
                Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// After the dialog closes, the licence is checked again so that the banner disappears as
        /// soon as a key is activated.
        /// </summary>
        private void BtnUpgrade_Click(object sender, RoutedEventArgs e)
        {
            var optionsWindow = new LicenseOptionsWindow();
            optionsWindow.Owner = Window.GetWindow(this);
            optionsWindow.ShowDialog();
            
            // Check if user entered a valid key in LicenseOptionsWindow
            if (CheckLocalLicense.CheckLicenseAndLogin())
            {
                Visibility = Visibility.Collapsed;
            }
        }
    }
}
