/*
 * Data types for JSON settings. ViewModelApp saves and reloads CategoryJsonClass, and AppJsonClass
 * carries no data.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanvoRo.ThisApp
{
    public class AppJsonClass
    {
        public AppJsonClass()
        {
        }
    }
    public class CategoryJsonClass
    {
        public int sheetCount;
        public bool ActiveView;
        public bool AllProject;
        public List<BuiltInCategory> CatOrderName;
    }
}
