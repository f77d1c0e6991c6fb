/*
 * Revit command that shows the language picker as a modal dialog owned by Revit's main window, and
 * reports any exception under the "Language" label.
 */
using LanvoRo;
using LanvoRo.SendError;
using System.Windows.Interop;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanvoRo.Localization;

[Transaction(TransactionMode.Manual)]
public class SelectLanguageCmd : BaseCommand
{
    protected override bool CheckUpdate => false;

    protected override Result ExecuteCommand(
          ExternalCommandData commandData,
      ref string message,
          ElementSet elements)
    {
        try
        {
            var languageSelectorWd = new LanguageSelectorWd();

            // Lấy HWND chính xác từ UIApplication
            var parentHwnd = uiapp.MainWindowHandle;

            // Gắn owner cho WPF window
            new WindowInteropHelper(languageSelectorWd).Owner = parentHwnd;

            languageSelectorWd.ShowDialog();

            // This is returned even after a language is saved, because the dialog stores the
            // choice itself and nothing in the Revit model changes.
            return Result.Cancelled;
        }
        catch (Exception e)
        {
            ExceptionCollector.ShowError(e, "Language");
            return Result.Failed;
        }
    }
}
