/*
 * Checks ViewModelApp's default category list and scope, and that WriteJson stores the list order
 * and scope so a new ViewModelApp on the same document reads them back.
 */
using Autodesk.Revit.DB;
using LanvoRo.ThisApp;

namespace AutoJoin.Tests;

public class ViewModelAppTests
{
    [Fact]
    public void DefaultListIsOrderedByEnumNameAndSavedOrderAndScopeComeBack()
    {
        File.Delete(LanvoRo.AppConfig.Instance.Paths.CategorySettingsFilePath);
        var uiapp = TestEnvironment.OpenDocument(new Document());

        var viewModel = new ViewModelApp(uiapp);
        var names = viewModel.CategoryExtList.Select(c => c.BuiltInName).ToList();
        Assert.Equal(names.OrderBy(n => n, StringComparer.Ordinal), names);
        Assert.Equal(8, names.Count);
        Assert.True(viewModel.ActiveView);

        // Moving index 0 to 7 sends the first category to the end; removing index 0 then drops the
        // one that was second, which leaves seven.
        viewModel.CategoryExtList.Move(0, 7);
        viewModel.CategoryExtList.RemoveAt(0);
        viewModel.ActiveView = false;
        viewModel.AllProject = true;
        viewModel.WriteJson();

        var reopened = new ViewModelApp(uiapp);
        Assert.Equal(viewModel.CategoryExtList.Select(c => c.BuildInCat), reopened.CategoryExtList.Select(c => c.BuildInCat));
        Assert.False(reopened.ActiveView);
        Assert.True(reopened.AllProject);
        File.Delete(LanvoRo.AppConfig.Instance.Paths.CategorySettingsFilePath);
    }
}
