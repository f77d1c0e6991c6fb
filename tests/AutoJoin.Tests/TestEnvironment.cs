using System.Runtime.CompilerServices;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

// The tests share the files under LocalApplicationData, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AutoJoin.Tests;

internal static class TestEnvironment
{
    /// <summary>
    /// LocalApplicationData (XDG_DATA_HOME here) points at a new temporary folder before any test,
    /// so that the settings, licence and language files of the run stay there.
    /// </summary>
    [ModuleInitializer]
    internal static void PointLocalAppDataAtTempFolder()
    {
        var folder = Path.Combine(Path.GetTempPath(), "AutoJoin.Tests." + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
    }

    internal static UIApplication OpenDocument(Document document) =>
        new UIApplication(new Application { Username = "tester", VersionNumber = "2025" }, new UIDocument(document));

    internal static Element Box(Document document, BuiltInCategory category, double x0, double y0, double x1, double y1) =>
        new Element(document, category.ToString(), category, new XYZ(x0, y0, 0), new XYZ(x1, y1, 3));
}
