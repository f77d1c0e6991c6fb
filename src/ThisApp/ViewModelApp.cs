/*
 * View model that holds the ordered list of categories for the active document and persists it in
 * the category settings JSON file. The constructor first fills a default list of eight categories.
 * ReadJson then replaces that list, and the view flags, with the saved ones whenever the file can
 * be read. WriteJson stores the current order and flags back.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanvoRo.Others;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace LanvoRo.ThisApp
{
    public class ViewModelApp : ViewModelBase
    {
        public List<CategoryExt> SelectedCategoryExts { get; set; } = new List<CategoryExt>();
        public Document _doc;

        private ObservableCollection<CategoryExt> _categoryExtList = new ObservableCollection<CategoryExt>();
        private ObservableCollection<CategoryExt> _savedCatList = new ObservableCollection<CategoryExt>();
        public UIApplication UiApp;

        public ViewModelApp(UIApplication uiapp)
        {
            UiApp = uiapp;
            // Needs an open active document, because every CategoryExt below looks up its category
            // in this document.
            _doc = uiapp.ActiveUIDocument.Document;
            // Default for a first run; ReadJson overrides it when a saved file exists.
            ActiveView = true;
            GenerateNewCatList();
            ReadJson();
        }

        // Models
        public ObservableCollection<CategoryExt> CategoryExtList
        {
            get => _categoryExtList;
            set
            {
                // ObservableCollection does not override Equals, so this compares references, and
                // assigning the same collection raises no notification.
                if (Equals(value, _categoryExtList)) return;
                _categoryExtList = value;
                OnPropertyChanged("CategoryExtList");
            }
        }

        public bool ActiveView { get; set; }
        public bool AllProject { get; set; }

        public void GenerateNewCatList()
        {
            CategoryExtList = new ObservableCollection<CategoryExt>();
            List<BuiltInCategory> catNameList =
            [
                BuiltInCategory.OST_Mass,
                BuiltInCategory.OST_Walls,
                BuiltInCategory.OST_Floors,
                BuiltInCategory.OST_Ceilings,
                BuiltInCategory.OST_Columns,
                BuiltInCategory.OST_StructuralColumns,
                BuiltInCategory.OST_StructuralFraming,
                BuiltInCategory.OST_StructuralFoundation
            ];
            // Sorted by enum name, so the default order starts with OST_Ceilings, OST_Columns,
            // OST_Floors and OST_Mass and ends with OST_Walls.
            foreach (var ext in catNameList.OrderBy((cat) => cat.ToString()))
            {
                CategoryExtList.Add(new CategoryExt(_doc, ext));
            }
        }

        public void WriteJson()
        {
            try
            {
                // The list order is saved as CatOrderName, so a reordered list reloads in that
                // order; sheetCount holds the entry count, and ReadJson never reads it.
                CategoryJsonClass category = new CategoryJsonClass
                {
                    sheetCount = CategoryExtList.Count,
                    ActiveView = ActiveView,
                    AllProject = AllProject,
                    CatOrderName = CategoryExtList.Select(ext => ext.BuildInCat).ToList()
                };
                var json = JsonConvert.SerializeObject(category, Newtonsoft.Json.Formatting.Indented);
                // Any failure here, including a missing per-app folder, is swallowed and nothing
                // is written.
                File.WriteAllText(AppConfig.Instance.Paths.CategorySettingsFilePath, json);
            }
            catch
            {
                // ignored
            }
        }

        public void ReadJson()
        {
            try
            {
                // A missing file or bad JSON throws before the list is touched, so the defaults
                // from GenerateNewCatList and the constructor stay in place.
                string json = File.ReadAllText(AppConfig.Instance.Paths.CategorySettingsFilePath);
                CategoryJsonClass category = JsonConvert.DeserializeObject<CategoryJsonClass>(json);
                ActiveView = category.ActiveView;
                AllProject = category.AllProject;

                // Cleared and refilled in place, so the collection instance bound to the view
                // stays the same and raises its own change events.
                CategoryExtList.Clear();
                foreach (var builtinCat in category.CatOrderName)
                {
                    CategoryExtList.Add(new CategoryExt(_doc, builtinCat));
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
