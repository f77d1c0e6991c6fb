/*
 * Code-behind for the About dialog. The constructor sets the window icon and fills the visible
 * texts through TranslationManager. The click handlers send the user to web pages or to the
 * licence window. Donate and hyperlink clicks go through OpenUrl, which shows a message box
 * instead of throwing, while the contact button starts its own process directly.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;
using LanvoRo.Localization;
using LanvoRo.LanvoRoMessageBox;
using LanvoRo.LemonSqueezy;

namespace LanvoRo.About
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow
    {
        public AboutWindow()
        {
            InitializeComponent();
            Icon = AppConfig.Instance.IconWindow;
            // Runs after InitializeComponent because it writes to named controls, which exist only
            // once the XAML is loaded.
            SetupLanguage();
        }

        private void SetupLanguage()
        {
            // Set window title
            Title = TranslationManager.Translate("About_Title", "LanvoRo ♥ U");
            
            // Set text content
            TxtDevelopedBy.Text = TranslationManager.Translate("About_DevelopedBy", "Developed by LANVORO");
            TxtDescription.Text = TranslationManager.Translate("About_Description", "Simplify basic Revit workflows");
            BtnContactSupport.Content = TranslationManager.Translate("About_ContactSupport", "Contact Support");
            TxtLicenseDesc.Text = TranslationManager.Translate("About_LicenseDesc", "This software is provided free of charge for personal and commercial use");
        }

        private void BtnBuy_Click(object sender, RoutedEventArgs e)
        {
            OpenUrl(AppConfig.Instance.DonateWeb);
        }

        private void BtnContact_OnClick(object sender, RoutedEventArgs e)
        {
            
            // Open contact page
            var psi = new ProcessStartInfo
            {
                FileName = "https://support.example/contact/",
                UseShellExecute = true
            };
            Process.Start(psi);
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Marking the event handled stops any other handler from acting on the same click.
            OpenUrl(e.Uri.AbsoluteUri);
            e.Handled = true;
        }

        private void OpenUrl(string url)
        {
            try
            {
                // UseShellExecute hands the URL to the shell, which opens it in the default
                // browser; without it Process.Start would try to run the URL as a program.
                var psi = new ProcessStartInfo
                {
                    FileName = url,
                    UseShellExecute = true
                };

                Process.Start(psi);
            }
            catch (Exception ex)
            {
                MyMsgBox.Show($"Could not open browser: {ex.Message}", "LanvoRo Notification!", MessageBoxButton.OK,
                    icon: MessageBoxImage.None);
            }
        }

        /// <summary>
        /// Open LemonSqueezy Activation
        /// </summary>
        private void BtnActivate_Click(object sender, RoutedEventArgs e)
        {
            // The About window is closed before the licence window opens modally, so only the
            // licence window stays on screen.
            Close();
            // Hien thi cua so kich hoat
            var frm = new LicenseManagerLs();
            frm.ShowDialog();
        }
    }
}
