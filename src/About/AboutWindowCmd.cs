/*
 * Revit command that opens the About window as a modal dialog owned by Revit's main window.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using System.Runtime.CompilerServices;
using System.Windows.Interop;
using LanvoRo.About;

namespace LanvoRo.About
{
    /// <summary>
    /// Command that shows the About window
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class AboutWindowCmd : BaseCommand
    {
        protected override bool CheckUpdate => false;
        protected override Result ExecuteCommand(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            nint revitHandle = uiapp.MainWindowHandle;

            var aboutWindow = new AboutWindow();
            // The helper sets the Win32 owner of the WPF window to Revit's main window, which
            // keeps the dialog above Revit; the helper object itself is not kept.
            new WindowInteropHelper(aboutWindow) { Owner = revitHandle };
            aboutWindow.ShowDialog();
            return Result.Succeeded;
        }
    }
}
