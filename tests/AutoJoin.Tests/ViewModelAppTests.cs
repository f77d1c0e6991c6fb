using Autodesk.Revit.DB;
using LanvoRo.ThisApp;

namespace AutoJoin.Tests;

public class ViewModelAppTests
{
    [Fact]
    public void DefaultListIsOrderedByEnumNameAndSavedOrderAndScopeComeBack()
    {
        File.Delete(LanvoRo.AppConfig.Instance.Paths.SheetListMem);
        var uiapp = TestEnvironment.OpenDocument(new Document());

        var viewModel = new ViewModelApp(uiapp);
        var names = viewModel.CategoryExitList.Select(c => c.BuiltInName).ToList();
        Assert.Equal(names.OrderBy(n => n, StringComparer.Ordinal), names);
        Assert.Equal(8, names.Count);
        Assert.True(viewModel.ActiveView);

        viewModel.CategoryExitList.Move(0, 7);
        viewModel.CategoryExitList.RemoveAt(0);
        viewModel.ActiveView = false;
        viewModel.AllProject = true;
        viewModel.WriteJson();

        var reopened = new ViewModelApp(uiapp);
        Assert.Equal(viewModel.CategoryExitList.Select(c => c.BuildInCat), reopened.CategoryExitList.Select(c => c.BuildInCat));
        Assert.False(reopened.ActiveView);
        Assert.True(reopened.AllProject);
        File.Delete(LanvoRo.AppConfig.Instance.Paths.SheetListMem);
    }
}
