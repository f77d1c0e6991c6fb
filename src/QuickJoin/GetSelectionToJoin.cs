/*
 * Applies a join or unjoin choice between each element in the current selection and every element
 * whose bounding box overlaps it in the active view. The constructor does all the work. It checks
 * the selection, asks for the option in a modal dialog owned by the Revit window, and then
 * processes each selected element. For each one it gathers candidates with
 * FindAllIntersectedElements, opens its own progress window and uses one transaction. The static
 * document field is assigned here so the static helper can read it.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanvoRo.LanvoRoMessageBox;
using LanvoRo.Others;
using LanvoRo.WPF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

namespace LanvoRo.QuickJoin
{
    public class GetSelectionToJoin
    {
        /// <summary>
        /// Static so the static helper can reach it. Each new instance overwrites it, so the helper
        /// sees the document of the latest construction.
        /// </summary>
        private static Document _doc;
        private readonly UIApplication UiApp;
        private readonly UIDocument UiDoc;
        private Autodesk.Revit.ApplicationServices.Application _app;
        public GetSelectionToJoin(UIApplication uiapp)
        {
            UiApp = uiapp;
            UiDoc = uiapp.ActiveUIDocument;
            _doc = uiapp.ActiveUIDocument.Document;
            _app = uiapp.Application;
            var selids = UiDoc.Selection.GetElementIds().ToList();
            if (!selids.Any())
            {
                MyMsgBox.Show("Please select elements", string.Empty, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            var mainWindowHandle = uiapp.MainWindowHandle;
            var optWin = new OptionClickWd();
            new WindowInteropHelper(optWin).Owner = mainWindowHandle;
            var dialogResult = optWin.ShowDialog();
            // ShowDialog returns a nullable bool, so only an explicit false cancels and a null
            // result carries on.
            if (dialogResult == false) return;
            foreach (ElementId selid in selids)
            {
                var win = new ProgressWindow(false);
                var selelm = _doc.GetElement(selid);
                // Position is 1-based from the selection list, so the third of five ids shows
                // "3/5".
                win.TbProgress.Text = $"{selelm.Name} - {selids.IndexOf(selid) + 1}/{selids.Count}";
                var findAllIntersectedElements = FindAllIntersectedElements(selelm);
                if (!findAllIntersectedElements.Any()) continue;
                win.ProgressBar.Maximum = findAllIntersectedElements.Count;
                win.Show();
                var i = 0;
                try
                {
                    // One transaction per selected element, so an exception leaves that element's
                    // transaction uncommitted when it is disposed, and the other elements' commits
                    // are unaffected.
                    using (var ts = new Transaction(_doc, "Join"))
                    {
                        ts.Start();

                        var failOptions = ts.GetFailureHandlingOptions();
                        failOptions.SetFailuresPreprocessor(new DeleteWarningSuper());
                        ts.SetFailureHandlingOptions(failOptions);
                        var strcmd = string.Empty;
                        foreach (Element element in findAllIntersectedElements)
                        {
                            // The bar is set before i is incremented, so it runs from 0 to
                            // Count-1. With 4 candidates it shows 0, 1, 2, 3 against a maximum of
                            // 4. Dispatching at Background priority lets pending higher-priority
                            // UI work run first.
                            win.ProgressBar.Dispatcher.Invoke(() => win.ProgressBar.Value = i, DispatcherPriority.Background);
                            i++;
                            try
                            {
                                if (optWin.JoinCmd)
                                {
                                    strcmd = "JOIN: ";
                                    // An existing join is not joined again; its order is switched,
                                    // and the continue skips the status text update.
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
                                // Candidates are only bounding-box overlaps, so pairs the join API
                                // refuses throw here and are labelled as skipped instead of ending
                                // the loop.
                                strcmd = "SKIP: ";
                            }

                            win.TbProgress.Text = $"{strcmd}{selelm.Category?.Name} -> {element.Category?.Name} ";
                        }
                        ts.Commit();
                    }

                }
                catch (Exception ex)
                {
                    // Any exception escaping the per-element block, including one from Commit, is
                    // reported, and the loop moves on to the next selected element.
                    MyMsgBox.Show("ERROR -> SKIP: " + selelm.Name + "\n" + ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                win.Close();
            }
        }
        private static List<Element> FindAllIntersectedElements(Element element)
        {
            // Uses the element's bounding box in the active view and collects only elements in
            // that view. It drops the element itself and element types, and box overlap does not
            // guarantee that the solids touch.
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
