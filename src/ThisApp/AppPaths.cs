/*
 * Computes every settings path from the current user's LocalApplicationData folder and the AppName
 * of the given config. Each property is recomputed on every read, and nothing is created on disk.
 * For example, with AppName "Foo", CategorySettingsFilePath is ...\LanvoRo\Foo\AutoJoinV2.json,
 * while LanguageFilePath is ...\LanvoRo\Language\language.json for every app.
 */
using System;
using System.IO;

namespace LanvoRo.ThisApp
{
    /// <summary>
    /// All settings files live under LocalApplicationData\LanvoRo. Per-app files go in a subfolder
    /// named after AppName, and shared files such as language, donate and licence files sit outside
    /// it.
    /// </summary>
    public class AppPaths
    {
        private readonly AppConfigBase _config;
        private const string AccessProLic = "LanvoRoAllAccessKey.json";
        private const string DonateFileName = "Donate.json";
        private const string RateUsFileName = "rateus.json";
        private const string LanguageFileName = "language.json";

        /// <summary>
        /// Places a file directly in the per-app folder; RateUsFilePath and SortSettingsPath reach
        /// the same folder through their own Path.Combine calls.
        /// </summary>
        private string FilePath(string fileName) => Path.Combine(AppFolderPath, fileName);

        public string CategorySettingsFilePath => FilePath("AutoJoinV2.json");

        public AppPaths(AppConfigBase config)
        {
            _config = config;
        }

        public string LocalAppDataPath => Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        public string LanvoRoPath => Path.Combine(LocalAppDataPath, "LanvoRo");
        public string AboutPath => Path.Combine(LanvoRoPath, "About");
        public string LanguagePath => Path.Combine(LanvoRoPath, "Language");
        /// <summary>
        /// Read at each access, so the folder follows whatever the config's AppName is at that
        /// moment.
        /// </summary>
        public string AppFolderPath => Path.Combine(LanvoRoPath, _config.AppName);
        public string DonateFolderPath => Path.Combine(AboutPath, "Donate Apps");
        public string RateUsFilePath => Path.Combine(AppFolderPath, RateUsFileName);
        public string LanguageFilePath => Path.Combine(LanguagePath, LanguageFileName);
        public string DonateFilePath => Path.Combine(DonateFolderPath, DonateFileName);
        public string LogPath => Path.Combine(AppFolderPath, "Logs");
        public string SortSettingsPath => Path.Combine(AppFolderPath, "sort_settings.json");
        public string LogFilePath => FilePath("LanvoRoLog.txt");

        /// <summary>
        /// Gives AccessLicenseLsFilePath as ...\LanvoRo\About\AllAccess\LanvoRoAllAccessKey.json,
        /// the same path for every app.
        /// </summary>
        public string LicenseFolderPath => Path.Combine(AboutPath, "AllAccess");

        public string AccessLicenseLsFilePath => Path.Combine(LicenseFolderPath, AccessProLic);
    }
}
