/*
 * Shows a dialog listing the document's cuttable built-in categories as checkable items bound
 * through DataContext. On OK it collects the checked ones into SelectedCategories and closes with
 * DialogResult true.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace LanvoRo.AutoJoin
{
    /// <summary>
    /// Interaction logic for CategorySelectorWindow.xaml
    /// </summary>
    public partial class CategorySelectorWindow : Window
    {
        public List<CategoryItem> Categories { get; set; }
        /// <summary>
        /// Stays null unless OK is clicked.
        /// </summary>
        public List<BuiltInCategory> SelectedCategories { get; private set; }

        private readonly Document _doc;

        public CategorySelectorWindow(Document doc)
        {
            InitializeComponent();
            _doc = doc;
            // Runs before DataContext is assigned, so the first binding already sees the filled
            // list.
            LoadCategories();
            this.DataContext = this;
            this.Icon = AppConfig.Instance.IconWindow;
        }

        private void LoadCategories()
        {
            Categories = new List<CategoryItem>();

            foreach (BuiltInCategory bic in Enum.GetValues(typeof(BuiltInCategory)))
            {
                // Any category whose lookup or property access throws is skipped by the empty
                // catch, so the list keeps only categories that resolve and are cuttable.
                try
                {
                    var cat = Category.GetCategory(_doc, bic);
                    if (!cat.IsCuttable)
                        continue;
                    if (cat != null)
                        Categories.Add(new CategoryItem { Name = cat.Name, Value = bic });
                }
                catch { }

            }

            // Sorted by display name, so the view shows them alphabetically.
            Categories = Categories.OrderBy(c => c.Name).ToList();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // IsSelected is written by the bound checkboxes, so this reads the user's choices.
            SelectedCategories = Categories.Where(c => c.IsSelected).Select(c => c.Value).ToList();
            DialogResult = true;
            Close();
        }

        public class CategoryItem
        {
            public bool IsSelected { get; set; }
            public string Name { get; set; }
            public BuiltInCategory Value { get; set; }
        }

    }
}
