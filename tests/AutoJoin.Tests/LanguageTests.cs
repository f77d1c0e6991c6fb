/*
 * Checks that startup applies the language saved by LanguageConfigHelper, and that Translate
 * returns the given fallback text for a key that has no entry.
 */
using Autodesk.Revit.UI;
using LanvoRo.Localization;
using LanvoRo.Ribbon;

namespace AutoJoin.Tests;

public class LanguageTests
{
    [Fact]
    public void StartupLoadsTheSavedLanguageAndFallsBackToTheDefault()
    {
        LanguageConfigHelper.SaveLanguage("fr-FR");
        RibbonHelpers.OnStartupHelper(new UIControlledApplication());
        Assert.Equal("À propos", TranslationManager.Translate("Panel_About", "About"));
        Assert.Equal("No such text", TranslationManager.Translate("No_Such_Key", "No such text"));

        // Saving en-US and starting again shows that the language is read again at each startup.
        LanguageConfigHelper.SaveLanguage("en-US");
        RibbonHelpers.OnStartupHelper(new UIControlledApplication());
        Assert.Equal("About", TranslationManager.Translate("Panel_About", "About"));
    }
}
