namespace LanvoRo.Localization;

/// <summary>
/// The texts of each language, by language code and then by key. English needs no entry: every
/// call to TranslationManager passes its English default.
/// </summary>
public static class LanguageData
{
    public static readonly Dictionary<string, Dictionary<string, string>> Translations = new();
}
