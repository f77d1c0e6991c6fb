/*
 * Tests that AutoJoinByCategory.Run joins touching boxes whose categories are in the view model's
 * list, with the category listed earlier doing the cutting, and that the scope flags limit which
 * elements it looks at. Each test builds a fresh document of boxes and a view model started from
 * default settings.
 */
using Autodesk.Revit.DB;
using LanvoRo;
using LanvoRo.AutoJoin;
using LanvoRo.ThisApp;
using static AutoJoin.Tests.TestEnvironment;

namespace AutoJoin.Tests;

public class AutoJoinTests
{
    private static ViewModelApp DefaultSettings(Document document)
    {
        // Removing the saved settings file makes ViewModelApp build its default category list, so
        // an order saved by another test cannot leak in.
        File.Delete(AppConfig.Instance.Paths.CategorySettingsFilePath);
        return new ViewModelApp(OpenDocument(document));
    }

    private static int IndexOf(ViewModelApp viewModel, BuiltInCategory category) =>
        viewModel.CategoryExtList.ToList().FindIndex(ext => ext.BuildInCat == category);

    [Fact]
    public void HigherCategoryCutsAndUnlistedOrDistantElementsAreLeftAlone()
    {
        var document = new Document();
        // The wall spans x 4 to 5 and y -1 to 11, crossing the 10 by 10 floor; the far wall at x
        // 100 touches nothing, and the ceiling has exactly the floor's box.
        var floor = Box(document, BuiltInCategory.OST_Floors, 0, 0, 10, 10);
        var wall = Box(document, BuiltInCategory.OST_Walls, 4, -1, 5, 11);
        var farWall = Box(document, BuiltInCategory.OST_Walls, 100, 0, 101, 10);
        var ceiling = Box(document, BuiltInCategory.OST_Ceilings, 0, 0, 10, 10);
        var viewModel = DefaultSettings(document);
        // With ceilings taken out of the list, the ceiling must stay unjoined even though it
        // overlaps the floor.
        viewModel.CategoryExtList.RemoveAt(IndexOf(viewModel, BuiltInCategory.OST_Ceilings));
        Assert.True(IndexOf(viewModel, BuiltInCategory.OST_Floors) < IndexOf(viewModel, BuiltInCategory.OST_Walls));

        AutoJoinByCategory.Run(viewModel);
        // The second run checks that joins made by the first one keep the same cutting element.
        AutoJoinByCategory.Run(viewModel);

        Assert.True(JoinGeometryUtils.AreElementsJoined(document, floor, wall));
        Assert.True(JoinGeometryUtils.IsCuttingElementInJoin(document, floor, wall));
        foreach (var other in new[] { floor, wall, ceiling })
        {
            Assert.False(JoinGeometryUtils.AreElementsJoined(document, farWall, other));
            Assert.False(JoinGeometryUtils.AreElementsJoined(document, ceiling, other));
        }

        // Moving walls into the floor's slot lists them first, so the next run must switch the
        // existing join and make the wall cut.
        viewModel.CategoryExtList.Move(IndexOf(viewModel, BuiltInCategory.OST_Walls), IndexOf(viewModel, BuiltInCategory.OST_Floors));
        AutoJoinByCategory.Run(viewModel);

        Assert.True(JoinGeometryUtils.IsCuttingElementInJoin(document, wall, floor));
    }

    [Fact]
    public void ActiveViewScopeLeavesElementsOutsideTheViewAlone()
    {
        var document = new Document();
        var floor = Box(document, BuiltInCategory.OST_Floors, 0, 0, 10, 10);
        var hiddenWall = Box(document, BuiltInCategory.OST_Walls, 4, -1, 5, 11);
        document.ActiveView.HideElements([hiddenWall.Id]);
        var viewModel = DefaultSettings(document);

        // The default scope is the active view, so the hidden wall is not taken.
        AutoJoinByCategory.Run(viewModel);
        Assert.False(JoinGeometryUtils.AreElementsJoined(document, floor, hiddenWall));

        viewModel.ActiveView = false;
        viewModel.AllProject = true;
        AutoJoinByCategory.Run(viewModel);
        Assert.True(JoinGeometryUtils.AreElementsJoined(document, floor, hiddenWall));
    }
}
