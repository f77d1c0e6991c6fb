/*
 * Wraps a Revit Category and its display name for binding in a data grid.
 */
using System.Windows.Controls;
using Autodesk.Revit.DB;
using LanvoRo.DataGridLib;
using LanvoRo.Others;

namespace LanvoRo.ThisApp
{
    public class CategoryExt : ViewModelBase
    {
        public Category Cat;
        public BuiltInCategory BuildInCat;

        /// <summary>
        /// Built from a Category alone, BuildInCat keeps its default value and BuiltInName stays
        /// null.
        /// </summary>
        public CategoryExt(Category cat)
        {
            Cat = cat;
            CatName = cat.Name;
        }

        /// <summary>
        /// BuiltInName is the enum name, such as "OST_Walls", and the category is looked up in the
        /// given document.
        /// </summary>
        public CategoryExt(Document doc, BuiltInCategory buildInCategory)
        {
            BuildInCat = buildInCategory;
            BuiltInName = buildInCategory.ToString();
            Cat = Category.GetCategory(doc, buildInCategory);
            CatName = Cat.Name;
        }

        public string BuiltInName { get; set; }
        public string CatName { get; set; }

        /// <summary>
        /// Climbs from the clicked button to its data grid row and returns that row item's index in
        /// the grid's items, or -1 when IndexOf finds no match.
        /// </summary>
        public static int GetSelectedCatExt(DataGrid dataGrid, object sender)
        {
            DataGridRow row = ((Button)sender).GetParent<DataGridRow>();
            return dataGrid.Items.IndexOf(row.Item);
        }
    }
}
