// Example host that does Revit's part, and no more, over the Revit API stand-in: it starts the add-in
// through RibbonApp, prints the ribbon and, given a command's class name, runs that command on a small
// document as Revit does on a click. It needs the WPF runtime, so it runs on Windows only.
using System.Reflection;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanvoRo;
using LanvoRo.Ribbon;

namespace RevitHost;

public static class Program
{
    [STAThread]
    public static void Main(string[] args)
    {
        var revit = new Application { Username = "host", VersionNumber = "2025", LoginUserId = "host" };
        var app = new UIControlledApplication();
        var addIn = new RibbonApp();
        Console.WriteLine($"OnStartup: {addIn.OnStartup(app)}");
        app.ControlledApplication.RaiseApplicationInitialized(revit);

        var buttons = new List<PushButton>();
        foreach (var panel in app.GetRibbonPanels(AppConfig.Instance.RibbonName))
        {
            Console.WriteLine($"Panel {panel.Name}");
            foreach (var item in panel.GetItems())
            {
                var pushButtons = item is PulldownButton pulldown ? pulldown.GetItems() : [(PushButton)item];
                if (item is PulldownButton) Console.WriteLine($"  {item.ItemText}");
                foreach (var button in pushButtons)
                {
                    Console.WriteLine($"  {button.ItemText}: {button.ClassName}");
                    buttons.Add(button);
                }
            }
        }

        if (args.Length > 0) RunCommand(revit, buttons.First(button => button.ClassName == args[0]));

        Console.WriteLine($"OnShutdown: {addIn.OnShutdown(app)}");
    }

    /// <summary>Two walls and a floor whose boxes meet, the walls selected; then the button's command.</summary>
    private static void RunCommand(Application revit, PushButton button)
    {
        var document = new Document();
        Element[] elements =
        [
            new Element(document, "Wall 1", BuiltInCategory.OST_Walls, new XYZ(0, 0, 0), new XYZ(10, 1, 3)),
            new Element(document, "Wall 2", BuiltInCategory.OST_Walls, new XYZ(0, 5, 0), new XYZ(10, 6, 3)),
            new Element(document, "Floor", BuiltInCategory.OST_Floors, new XYZ(-1, -1, -0.5), new XYZ(11, 7, 0.5))
        ];
        var uidoc = new UIDocument(document);
        uidoc.Selection.SetElementIds([elements[0].Id, elements[1].Id]);

        var command = (IExternalCommand)Assembly.LoadFrom(button.AssemblyName).CreateInstance(button.ClassName);
        string message = null;
        var result = command.Execute(new ExternalCommandData(new UIApplication(revit, uidoc)), ref message, new ElementSet());
        Console.WriteLine($"{button.ClassName}: {result}");

        foreach (var first in elements)
        foreach (var second in elements.Where(second => second.Id.Value > first.Id.Value))
        {
            if (!JoinGeometryUtils.AreElementsJoined(document, first, second)) continue;
            var cutting = JoinGeometryUtils.IsCuttingElementInJoin(document, first, second) ? first : second;
            Console.WriteLine($"  {first.Name} joined with {second.Name}, {cutting.Name} cuts");
        }
    }
}
