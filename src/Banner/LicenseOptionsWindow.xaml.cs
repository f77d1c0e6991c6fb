/*
 * Window that offers two ways to get a licence: buy a key in the browser, or open the key entry
 * window. Either choice closes this window and its owner. When the window is opened from the
 * licence footer, the owner is the window that holds the footer. If opening fails, nothing is
 * closed and an error box appears.
 */
using System;
using System.Diagnostics;
using System.Windows;
using LanvoRo.LemonSqueezy;

namespace LanvoRo.Banner
{
    public partial class LicenseOptionsWindow
    {
        public LicenseOptionsWindow()
        {
            InitializeComponent();
            Icon = AppConfig.Instance.IconWindow;
        }

        private void BtnGetKey_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // URL for purchasing license key
                var psi = new ProcessStartInfo
                {
                    FileName = "https://store.example/checkout/buy/PRODUCT_ID_PLACEHOLDER?media=0",
                    UseShellExecute = true
                };
                
                // Runs before the windows are closed, so a browser that fails to start lands in
                // the catch while both windows are still open.
                Process.Start(psi);
                
                // Close both the owner and this window
                Owner?.Close();
                Close();
            }
            catch (Exception)
            {
                MessageBox.Show(
                    "Unable to open the web browser. Please visit our website manually to get a key.",
                    "Connection Error",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
        }

        private void BtnHaveKey_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var licenseManager = new LicenseManagerLs();
                // Show is not modal, so the licence window stays open after its opener and this
                // window are closed.
                licenseManager.Show();
                
                // Close both the owner and this window
                Owner?.Close();
                Close();
            }
            catch (Exception)
            {
                MessageBox.Show(
                    "An unexpected error occurred. Please try again.",
                    "Error",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
        }
    }
}
