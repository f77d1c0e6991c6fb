using System.IO;
using Newtonsoft.Json;

namespace LanvoRo.Localization;

/// <summary>
/// Keeps the chosen language code in Paths.LanguageFilePath.
/// </summary>
public static class LanguageConfigHelper
{
    /// <summary>
    /// The saved code, or null when none is saved or the file can't be read.
    /// </summary>
    public static string LoadLanguage()
    {
        try
        {
            string json = File.ReadAllText(AppConfig.Instance.Paths.LanguageFilePath);
            return JsonConvert.DeserializeObject<LanguageSetting>(json)?.Language;
        }
        catch
        {
            return null;
        }
    }

    public static void SaveLanguage(string languageCode)
    {
        string json = JsonConvert.SerializeObject(new LanguageSetting { Language = languageCode });
        File.WriteAllText(AppConfig.Instance.Paths.LanguageFilePath, json);
    }

    private class LanguageSetting
    {
        public string Language { get; set; }
    }
}
