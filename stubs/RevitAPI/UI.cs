// Stand-in for the host's Revit UI API (RevitAPIUI.dll), which only a Revit install provides: the types
// and members that the add-in calls. The ribbon keeps its tabs, panels and items; nothing is drawn.
using System.Windows.Media;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace Autodesk.Revit.UI.Selection
{
    public enum ObjectType { Element }

    public class Selection
    {
        private List<ElementId> _elementIds = new List<ElementId>();

        public ICollection<ElementId> GetElementIds() => _elementIds.ToList();

        public void SetElementIds(ICollection<ElementId> elementIds) => _elementIds = elementIds.ToList();

        /// <summary>
        /// No one clicks in the stand-in: the pick is the first selected element, and with nothing
        /// selected the pick is cancelled, as Revit does when the user presses Esc.
        /// </summary>
        public Reference PickObject(ObjectType objectType, string statusPrompt)
        {
            if (_elementIds.Count == 0) throw new OperationCanceledException(statusPrompt);
            return new Reference(_elementIds[0]);
        }
    }
}

namespace Autodesk.Revit.UI
{
    public enum Result { Succeeded, Failed, Cancelled }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application) { Application = application; }

        public UIApplication Application { get; }
    }

    public class UIApplication
    {
        public UIApplication(Application application, UIDocument activeUIDocument)
        {
            Application = application;
            ActiveUIDocument = activeUIDocument;
        }

        public Application Application { get; }
        public UIDocument ActiveUIDocument { get; }

        /// <summary>The stand-in has no main window.</summary>
        public IntPtr MainWindowHandle => IntPtr.Zero;
    }

    public class UIDocument
    {
        public UIDocument(Document document) { Document = document; }

        public Document Document { get; }
        public Selection.Selection Selection { get; } = new Selection.Selection();
    }

    public class UIControlledApplication
    {
        private readonly Dictionary<string, List<RibbonPanel>> _tabs = new Dictionary<string, List<RibbonPanel>>();

        public ControlledApplication ControlledApplication { get; } = new ControlledApplication();

        public void CreateRibbonTab(string tabName)
        {
            if (_tabs.ContainsKey(tabName)) throw new ArgumentException($"Tab {tabName} already exists.");
            _tabs[tabName] = new List<RibbonPanel>();
        }

        public List<RibbonPanel> GetRibbonPanels(string tabName) => _tabs[tabName].ToList();

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            var panel = new RibbonPanel(panelName);
            _tabs[tabName].Add(panel);
            return panel;
        }
    }

    public enum ContextualHelpType { Url, ChmFile }

    public class ContextualHelp
    {
        public ContextualHelp(ContextualHelpType helpType, string helpPath) { HelpType = helpType; HelpPath = helpPath; }

        public ContextualHelpType HelpType { get; }
        public string HelpPath { get; }
    }

    public abstract class RibbonItemData
    {
        protected RibbonItemData(string name) { Name = name; }

        public string Name { get; }
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }
        public ImageSource ToolTipImage { get; set; }
        internal ContextualHelp ContextualHelp { get; private set; }

        public void SetContextualHelp(ContextualHelp contextualHelp) => ContextualHelp = contextualHelp;
    }

    public abstract class ButtonData : RibbonItemData
    {
        protected ButtonData(string name, string text) : base(name) { Text = text; }

        public string Text { get; }
        public ImageSource Image { get; set; }
        public ImageSource LargeImage { get; set; }
    }

    public class PushButtonData : ButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className) : base(name, text)
        {
            AssemblyName = assemblyName;
            ClassName = className;
        }

        public string AssemblyName { get; }
        public string ClassName { get; }
    }

    public class ToggleButtonData : PushButtonData
    {
        public ToggleButtonData(string name, string text, string assemblyName, string className)
            : base(name, text, assemblyName, className) { }
    }

    public class PulldownButtonData : ButtonData
    {
        public PulldownButtonData(string name, string text) : base(name, text) { }
    }

    public class SplitButtonData : PulldownButtonData
    {
        public SplitButtonData(string name, string text) : base(name, text) { }
    }

    public class RadioButtonGroupData : RibbonItemData
    {
        public RadioButtonGroupData(string name) : base(name) { }
    }

    public class ComboBoxData : RibbonItemData
    {
        public ComboBoxData(string name) : base(name) { }

        public ImageSource Image { get; set; }
    }

    public class TextBoxData : RibbonItemData
    {
        public TextBoxData(string name) : base(name) { }

        public ImageSource Image { get; set; }
    }

    public class ComboBoxMemberData
    {
        public ComboBoxMemberData(string name, string text) { Name = name; Text = text; }

        public string Name { get; }
        public string Text { get; }
        public string GroupName { get; set; }
        public ImageSource Image { get; set; }
    }

    public class RibbonItem
    {
        internal RibbonItem(RibbonItemData data)
        {
            Name = data.Name;
            ItemText = (data as ButtonData)?.Text;
        }

        public string Name { get; }
        public string ItemText { get; }
    }

    public class PushButton : RibbonItem
    {
        internal PushButton(PushButtonData data) : base(data)
        {
            AssemblyName = data.AssemblyName;
            ClassName = data.ClassName;
        }

        /// <summary>The assembly and command class that Revit loads and runs on a click.</summary>
        public string AssemblyName { get; }
        public string ClassName { get; }
    }

    public class PulldownButton : RibbonItem
    {
        private readonly List<PushButton> _buttons = new List<PushButton>();

        internal PulldownButton(PulldownButtonData data) : base(data) { }

        public PushButton AddPushButton(PushButtonData buttonData)
        {
            var button = new PushButton(buttonData);
            _buttons.Add(button);
            return button;
        }

        public IList<PushButton> GetItems() => _buttons.ToList();
    }

    public class SplitButton : PulldownButton
    {
        internal SplitButton(SplitButtonData data) : base(data) { }
    }

    public class RadioButtonGroup : RibbonItem
    {
        private readonly List<PushButton> _buttons = new List<PushButton>();

        internal RadioButtonGroup(RadioButtonGroupData data) : base(data) { }

        public void AddItem(ToggleButtonData buttonData) => _buttons.Add(new PushButton(buttonData));
    }

    public class ComboBox : RibbonItem
    {
        private readonly List<ComboBoxMemberData> _members = new List<ComboBoxMemberData>();

        internal ComboBox(ComboBoxData data) : base(data) { }

        public void AddItem(ComboBoxMemberData memberData) => _members.Add(memberData);
    }

    public class TextBox : RibbonItem
    {
        internal TextBox(TextBoxData data) : base(data) { }

        public double Width { get; set; }
        public bool SelectTextOnFocus { get; set; }
        public bool ShowImageAsButton { get; set; }
        public string PromptText { get; set; }
    }

    public class RibbonPanel
    {
        private readonly List<RibbonItem> _items = new List<RibbonItem>();

        internal RibbonPanel(string name) { Name = name; }

        public string Name { get; }

        public RibbonItem AddItem(RibbonItemData itemData)
        {
            RibbonItem item = itemData switch
            {
                SplitButtonData split => new SplitButton(split),
                PulldownButtonData pulldown => new PulldownButton(pulldown),
                PushButtonData push => new PushButton(push),
                RadioButtonGroupData group => new RadioButtonGroup(group),
                ComboBoxData comboBox => new ComboBox(comboBox),
                TextBoxData textBox => new TextBox(textBox),
                _ => throw new ArgumentException("Unknown ribbon item data.")
            };
            _items.Add(item);
            return item;
        }

        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2) =>
            new[] { AddItem(item1), AddItem(item2) };

        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2, RibbonItemData item3) =>
            new[] { AddItem(item1), AddItem(item2), AddItem(item3) };

        /// <summary>Separators and the slide-out only change how Revit draws the panel.</summary>
        public void AddSeparator() { }

        public void AddSlideOut() { }

        public IList<RibbonItem> GetItems() => _items.ToList();
    }
}
