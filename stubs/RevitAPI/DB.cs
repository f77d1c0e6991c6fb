// Stand-in for the host's Revit API (RevitAPI.dll), which only a Revit install provides: the types and
// members that the add-in calls, doing their work plainly over elements kept in memory.
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Manual }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode) { Mode = mode; }

        public TransactionMode Mode { get; }
    }
}

namespace Autodesk.Revit.DB.Events
{
    public class ApplicationInitializedEventArgs : EventArgs { }
}

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        public string Username { get; set; }
        public string VersionNumber { get; set; }
        public string LoginUserId { get; set; }
    }

    public class ControlledApplication
    {
        public event EventHandler<ApplicationInitializedEventArgs> ApplicationInitialized;

        /// <summary>Revit's part once it has started: the event's sender is its Application.</summary>
        public void RaiseApplicationInitialized(Application application) =>
            ApplicationInitialized?.Invoke(application, new ApplicationInitializedEventArgs());
    }
}

namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory
    {
        OST_Mass, OST_Walls, OST_Floors, OST_Ceilings, OST_Columns,
        OST_StructuralColumns, OST_StructuralFraming, OST_StructuralFoundation
    }

    public class ElementId : IEquatable<ElementId>
    {
        public ElementId(long value) { Value = value; }

        public long Value { get; }

        public bool Equals(ElementId other) => other is not null && other.Value == Value;
        public override bool Equals(object obj) => Equals(obj as ElementId);
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString();
    }

    public class ElementSet { }

    public class Category
    {
        private Category(string name) { Name = name; }

        /// <summary>Named after the enum value: OST_Walls gives "Walls".</summary>
        public string Name { get; }

        /// <summary>Every category the stand-in knows is a model category whose elements can be cut.</summary>
        public bool IsCuttable => true;

        public static Category GetCategory(Document document, BuiltInCategory categoryId) =>
            new Category(categoryId.ToString().Substring("OST_".Length));
    }

    public class Document
    {
        private readonly List<Element> _elements = new List<Element>();

        /// <summary>Joined pairs, the cutting element first.</summary>
        internal List<(ElementId Cutting, ElementId Cut)> Joins = new List<(ElementId, ElementId)>();

        public Document(bool isFamilyDocument = false, string pathName = "")
        {
            IsFamilyDocument = isFamilyDocument;
            PathName = pathName;
            ActiveView = new View(this, "Active view");
        }

        public bool IsFamilyDocument { get; }
        public string PathName { get; }
        public View ActiveView { get; }

        /// <summary>True only while a transaction is open.</summary>
        public bool IsModifiable { get; internal set; }

        internal IEnumerable<Element> Elements => _elements;

        internal ElementId Add(Element element)
        {
            _elements.Add(element);
            return new ElementId(_elements.Count);
        }

        public Element GetElement(ElementId id) => _elements.FirstOrDefault(element => element.Id.Equals(id));
        public Element GetElement(Reference reference) => GetElement(reference.ElementId);
    }

    public class Element
    {
        private readonly BoundingBoxXYZ _boundingBox;
        internal readonly BuiltInCategory? BuiltInCategory;

        /// <summary>A model element of the category whose box runs from min to max, added to the document.</summary>
        public Element(Document document, string name, BuiltInCategory category, XYZ min, XYZ max) : this(document, name)
        {
            BuiltInCategory = category;
            Category = Category.GetCategory(document, category);
            _boundingBox = new BoundingBoxXYZ { Min = min, Max = max };
        }

        protected Element(Document document, string name)
        {
            Name = name;
            Id = document.Add(this);
        }

        public ElementId Id { get; }
        public string Name { get; }
        public Category Category { get; }

        /// <summary>The element's box, the same in every view; null for an element without geometry.</summary>
        public BoundingBoxXYZ get_BoundingBox(View view) => _boundingBox;
    }

    public class View : Element
    {
        private readonly HashSet<ElementId> _hidden = new HashSet<ElementId>();

        public View(Document document, string name) : base(document, name) { }

        public void HideElements(ICollection<ElementId> elementIds) => _hidden.UnionWith(elementIds);

        internal bool Shows(Element element) => element is not View && !_hidden.Contains(element.Id);
    }

    public class Reference
    {
        internal Reference(ElementId elementId) { ElementId = elementId; }

        public ElementId ElementId { get; }
    }

    public class XYZ
    {
        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }

    public class BoundingBoxXYZ
    {
        public XYZ Min { get; set; }
        public XYZ Max { get; set; }
    }

    public class Outline
    {
        public Outline(XYZ minimumPoint, XYZ maximumPoint) { MinimumPoint = minimumPoint; MaximumPoint = maximumPoint; }

        public XYZ MinimumPoint { get; }
        public XYZ MaximumPoint { get; }
    }

    public abstract class ElementFilter
    {
        internal abstract bool PassesFilter(Element element);
    }

    public class BoundingBoxIntersectsFilter : ElementFilter
    {
        private readonly Outline _outline;

        public BoundingBoxIntersectsFilter(Outline outline) { _outline = outline; }

        /// <summary>Boxes that touch count as meeting.</summary>
        internal override bool PassesFilter(Element element)
        {
            var box = element.get_BoundingBox(null);
            XYZ min = _outline.MinimumPoint, max = _outline.MaximumPoint;
            return box != null
                   && box.Min.X <= max.X && box.Max.X >= min.X
                   && box.Min.Y <= max.Y && box.Max.Y >= min.Y
                   && box.Min.Z <= max.Z && box.Max.Z >= min.Z;
        }
    }

    public class FilteredElementCollector
    {
        private IEnumerable<Element> _elements;

        /// <summary>Every element of the document.</summary>
        public FilteredElementCollector(Document document)
        {
            _elements = document.Elements.Where(element => element is not View);
        }

        /// <summary>The elements that the view shows.</summary>
        public FilteredElementCollector(Document document, ElementId viewId)
        {
            var view = (View)document.GetElement(viewId);
            _elements = document.Elements.Where(view.Shows);
        }

        public FilteredElementCollector Excluding(ICollection<ElementId> elementIds) =>
            Keep(element => !elementIds.Contains(element.Id));

        public FilteredElementCollector WherePasses(ElementFilter filter) => Keep(filter.PassesFilter);

        public FilteredElementCollector OfCategory(BuiltInCategory category) =>
            Keep(element => element.BuiltInCategory == category);

        /// <summary>The stand-in holds no element types, so every element passes.</summary>
        public FilteredElementCollector WhereElementIsNotElementType() => this;

        public IList<Element> ToElements() => _elements.ToList();

        private FilteredElementCollector Keep(Func<Element, bool> predicate)
        {
            _elements = _elements.Where(predicate).ToList();
            return this;
        }
    }

    public enum FailureSeverity { Warning, Error }

    public enum FailureProcessingResult { Continue }

    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    public class FailureMessageAccessor
    {
        private readonly FailureSeverity _severity;

        internal FailureMessageAccessor(FailureSeverity severity) { _severity = severity; }

        public FailureSeverity GetSeverity() => _severity;
    }

    /// <summary>The stand-in posts no failures, so a transaction hands its preprocessor an empty list.</summary>
    public class FailuresAccessor
    {
        private readonly List<FailureMessageAccessor> _messages = new List<FailureMessageAccessor>();

        public IList<FailureMessageAccessor> GetFailureMessages() => _messages.ToList();

        public void DeleteWarning(FailureMessageAccessor message) => _messages.Remove(message);
    }

    public class FailureHandlingOptions
    {
        internal IFailuresPreprocessor Preprocessor { get; private set; }

        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor)
        {
            Preprocessor = preprocessor;
            return this;
        }
    }

    /// <summary>Changes made while it is open are kept by Commit and undone when it is disposed without one.</summary>
    public class Transaction : IDisposable
    {
        private readonly Document _document;
        private FailureHandlingOptions _options = new FailureHandlingOptions();
        private List<(ElementId, ElementId)> _joinsAtStart;

        public Transaction(Document document, string name) { _document = document; }

        public void Start()
        {
            _joinsAtStart = _document.Joins.ToList();
            _document.IsModifiable = true;
        }

        public void Commit()
        {
            _options.Preprocessor?.PreprocessFailures(new FailuresAccessor());
            _joinsAtStart = null;
            _document.IsModifiable = false;
        }

        public FailureHandlingOptions GetFailureHandlingOptions() => _options;

        public void SetFailureHandlingOptions(FailureHandlingOptions options) => _options = options;

        public void Dispose()
        {
            if (_joinsAtStart != null) _document.Joins = _joinsAtStart;
            _joinsAtStart = null;
            _document.IsModifiable = false;
        }
    }

    public class TransactionGroup : IDisposable
    {
        public TransactionGroup(Document document, string name) { }

        public void Start() { }
        public void Assimilate() { }
        public void Dispose() { }
    }

    /// <summary>Joins are kept by the document; the first element given to JoinGeometry cuts the second.</summary>
    public static class JoinGeometryUtils
    {
        public static bool AreElementsJoined(Document document, Element first, Element second) =>
            Find(document, first, second) >= 0;

        public static void JoinGeometry(Document document, Element first, Element second)
        {
            CheckModifiable(document);
            if (first.Id.Equals(second.Id) || AreElementsJoined(document, first, second))
                throw new ArgumentException("The elements cannot be joined.");
            document.Joins.Add((first.Id, second.Id));
        }

        public static void UnjoinGeometry(Document document, Element first, Element second)
        {
            CheckModifiable(document);
            document.Joins.RemoveAt(FindJoined(document, first, second));
        }

        public static void SwitchJoinOrder(Document document, Element first, Element second)
        {
            CheckModifiable(document);
            var index = FindJoined(document, first, second);
            var join = document.Joins[index];
            document.Joins[index] = (join.Cut, join.Cutting);
        }

        public static bool IsCuttingElementInJoin(Document document, Element first, Element second) =>
            document.Joins[FindJoined(document, first, second)].Cutting.Equals(first.Id);

        private static int Find(Document document, Element first, Element second) =>
            document.Joins.FindIndex(join => join.Cutting.Equals(first.Id) && join.Cut.Equals(second.Id)
                                             || join.Cutting.Equals(second.Id) && join.Cut.Equals(first.Id));

        private static int FindJoined(Document document, Element first, Element second)
        {
            var index = Find(document, first, second);
            if (index < 0) throw new ArgumentException("The elements are not joined.");
            return index;
        }

        private static void CheckModifiable(Document document)
        {
            if (!document.IsModifiable) throw new InvalidOperationException("The document is not in a transaction.");
        }
    }
}
