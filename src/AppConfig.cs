using System.IO;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LanvoRo.ThisApp;

namespace LanvoRo
{
    /// <summary>
    /// The add-in's settings, one instance for the session. Creating it makes the folders that the
    /// settings, licence and language files are written into.
    /// </summary>
    public class AppConfig : AppConfigBase
    {
        public static AppConfig Instance { get; } = new AppConfig();

        private AppConfig()
        {
            AppName = "AutoJoin";
            Paths = new AppPaths(this);
            Directory.CreateDirectory(Paths.AppFolderPath);
            Directory.CreateDirectory(Paths.LicenseFolderPath);
            Directory.CreateDirectory(Paths.LanguagePath);
        }

        public AppPaths Paths { get; }

        /// <summary>The ribbon tab, and the first part of the licensed button's class name.</summary>
        public string RibbonName => "LanvoRo";

        public string DllFolder => Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        public string ImageFolder => Path.Combine(DllFolder, "Resources");

        /// <summary>No help file ships, so no contextual help is set.</summary>
        public string HelperPath => null;

        public string DonateWeb => "https://donate.example/";
        public string LsHelp => "https://help.example/license-faq/";

        /// <summary>Read when asked; null when the image is missing.</summary>
        public ImageSource IconWindow
        {
            get
            {
                var path = Path.Combine(ImageFolder, "LanvoRo_Logo_32.png");
                return File.Exists(path) ? new BitmapImage(new Uri(path)) : null;
            }
        }
    }
}
