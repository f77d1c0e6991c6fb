/*
 * Lets the user choose a join or unjoin option, pick one element, and apply that option to every
 * element whose bounding box overlaps it in the active view. The whole flow runs inside the
 * constructor, with a single pick, one transaction and one progress window. A static document
 * field set by the constructor feeds the static candidate search, so the search must run after
 * that assignment.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanvoRo.LanvoRoMessageBox;
using LanvoRo.Others;
using LanvoRo.WPF;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Interop;
using System.Windows.Threading;

namespace LanvoRo.QuickJoin
{
    public class OneClickToJoin
    {
        private static Document _doc;
        private readonly UIDocument UiDoc;

        public OneClickToJoin(UIApplication uiapp)
        {
            UiDoc = uiapp.ActiveUIDocument;
            _doc = uiapp.ActiveUIDocument.Document;
            var mainWindowHandle = uiapp.MainWindowHandle;
            var optWin = new OptionClickWd();
            new WindowInteropHelper(optWin).Owner = mainWindowHandle;
            var dialogResult = optWin.ShowDialog();
            // Only an explicit false result from the nullable ShowDialog cancels before the pick.
            if (dialogResult == false) return;
            Reference pickElm;
            // PickObject throws when the user cancels the pick, so any exception here ends the
            // command without changes.
            try
            {
                pickElm = UiDoc.Selection.PickObject(ObjectType.Element, "Please select an element!");
            }
            catch (Exception)
            {
                return;
            }
            if (pickElm == null) return;
            var win = new ProgressWindow(false);
            var selelm = _doc.GetElement(pickElm);
            var findAllIntersectedElements = FindAllIntersectedElements(selelm);
            // Returning here skips the transaction entirely when nothing overlaps the picked
            // element.
            if (!findAllIntersectedElements.Any()) return;
            win.ProgressBar.Maximum = findAllIntersectedElements.Count;
            win.Show();
            var i = 0;
            // All changes for the picked element share one transaction, committed once after every
            // candidate has been visited.
            using (var ts = new Transaction(_doc, "Join"))
            {
                ts.Start();

                var failOptions = ts.GetFailureHandlingOptions();
                failOptions.SetFailuresPreprocessor(new DeleteWarningSuper());
                ts.SetFailureHandlingOptions(failOptions);
                var strcmd = string.Empty;
                foreach (Element element in findAllIntersectedElements)
                {
                    // Updated before incrementing, so the bar shows 0 to Count-1 against a maximum
                    // of Count.
                    win.ProgressBar.Dispatcher.Invoke(() => win.ProgressBar.Value = i, DispatcherPriority.Background);
                    i++;
                    try
                    {
                        if (optWin.JoinCmd)
                        {
                            strcmd = "JOIN: ";
                            // An already joined pair gets its join order switched instead, and the
                            // continue leaves the status text unchanged.
                            if (JoinGeometryUtils.AreElementsJoined(_doc, selelm, element))
                            {
                                JoinGeometryUtils.SwitchJoinOrder(_doc, selelm, element);
                                continue;
                            }
                            JoinGeometryUtils.JoinGeometry(_doc, selelm, element);
                        }

                        if (optWin.UnjoinCmd)
                        {
                            strcmd = "UNJOIN: ";
                            if (!JoinGeometryUtils.AreElementsJoined(_doc, selelm, element)) continue;
                            JoinGeometryUtils.UnjoinGeometry(_doc, selelm, element);
                        }

                    }
                    catch (Exception)
                    {
                        // Refusals from the join API, likely for pairs whose boxes overlap but
                        // whose geometry cannot be joined, are labelled as skipped and the loop
                        // continues.
                        strcmd = "SKIP: ";
                    }

                    // Category can be null for some Revit elements, so the status update is
                    // guarded and its failures go only to debug output.
                    try
                    {
                        win.TbProgress.Text = $"{strcmd}{selelm.Category.Name} -> {element.Category.Name} ";
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine(ex);
                    }
                }
                ts.Commit();

            }
            win.Close();
        }
        private static List<Element> FindAllIntersectedElements(Element element)
        {
            // Candidates overlap this element's active-view bounding box, come only from the
            // active view, and exclude the element itself and element types.
            var boundingBox = element.get_BoundingBox(_doc.ActiveView);
            var outline = new Outline(boundingBox.Min, boundingBox.Max);
            var boundingIntersectsFilter = new BoundingBoxIntersectsFilter(outline);
            var elements = new FilteredElementCollector(_doc, _doc.ActiveView.Id);
            ICollection<ElementId> excludingIds = new List<ElementId> { element.Id };
            return elements
                .Excluding(excludingIds)
                .WherePasses(boundingIntersectsFilter)
                .WhereElementIsNotElementType()
                .ToElements()
                .ToList();
        }
    }
}
