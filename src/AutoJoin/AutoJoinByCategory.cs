using Autodesk.Revit.DB;
using LanvoRo.Others;
using LanvoRo.ThisApp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanvoRo.AutoJoin
{
    /// <summary>
    /// Joins the elements of the listed categories: each element is joined with every element of a
    /// category lower in the list whose box meets its own, and the category higher in the list cuts.
    /// Elements of categories not in the list are left alone.
    /// </summary>
    public static class AutoJoinByCategory
    {
        public static void Run(ViewModelApp viewModel)
        {
            Document doc = viewModel._doc;
            List<BuiltInCategory> order = viewModel.CategoryExtList.Select(ext => ext.BuildInCat).ToList();
            using (var ts = new Transaction(doc, "Auto Join"))
            {
                ts.Start();
                var failOptions = ts.GetFailureHandlingOptions();
                failOptions.SetFailuresPreprocessor(new DeleteWarningSuper());
                ts.SetFailureHandlingOptions(failOptions);

                for (int i = 0; i < order.Count; i++)
                {
                    foreach (Element upper in Collect(viewModel, order[i]).ToElements())
                    {
                        var boundingBox = upper.get_BoundingBox(null);
                        if (boundingBox == null) continue;
                        var intersectsFilter = new BoundingBoxIntersectsFilter(new Outline(boundingBox.Min, boundingBox.Max));
                        for (int j = i + 1; j < order.Count; j++)
                        {
                            foreach (Element lower in Collect(viewModel, order[j]).WherePasses(intersectsFilter).ToElements())
                            {
                                JoinWithUpperCutting(doc, upper, lower);
                            }
                        }
                    }
                }
                ts.Commit();
            }
        }

        /// <summary>
        /// The elements of one category, in the active view when ActiveView is set, else in the whole
        /// document.
        /// </summary>
        private static FilteredElementCollector Collect(ViewModelApp viewModel, BuiltInCategory category)
        {
            Document doc = viewModel._doc;
            var collector = viewModel.ActiveView
                ? new FilteredElementCollector(doc, doc.ActiveView.Id)
                : new FilteredElementCollector(doc);
            return collector.OfCategory(category).WhereElementIsNotElementType();
        }

        /// <summary>
        /// A pair already joined is not joined again; a pair that fails is skipped.
        /// </summary>
        private static void JoinWithUpperCutting(Document doc, Element upper, Element lower)
        {
            try
            {
                if (!JoinGeometryUtils.AreElementsJoined(doc, upper, lower))
                {
                    JoinGeometryUtils.JoinGeometry(doc, upper, lower);
                }
                if (JoinGeometryUtils.IsCuttingElementInJoin(doc, lower, upper))
                {
                    JoinGeometryUtils.SwitchJoinOrder(doc, upper, lower);
                }
            }
            catch (Exception)
            {
                // skipped, the rest goes on
            }
        }
    }
}
