using LanvoRo.ThisApp;
using System.Linq;
using System.Windows;

namespace LanvoRo.AutoJoin
{
    /// <summary>
    /// Interaction logic for AutoJoinWd.xaml: the category order and the scope of the join.
    /// </summary>
    public partial class AutoJoinWd : Window
    {
        private readonly ViewModelApp _viewModel;

        public AutoJoinWd(ViewModelApp viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
            Icon = AppConfig.Instance.IconWindow;
        }

        private void BtnUp_Click(object sender, RoutedEventArgs e)
        {
            int index = CategoryExt.GetSelectedCatExt(CategoryDataGrid, sender);
            if (index > 0) _viewModel.CategoryExtList.Move(index, index - 1);
        }

        private void BtnDown_Click(object sender, RoutedEventArgs e)
        {
            int index = CategoryExt.GetSelectedCatExt(CategoryDataGrid, sender);
            if (index >= 0 && index < _viewModel.CategoryExtList.Count - 1) _viewModel.CategoryExtList.Move(index, index + 1);
        }

        private void BtnRemove_Click(object sender, RoutedEventArgs e)
        {
            int index = CategoryExt.GetSelectedCatExt(CategoryDataGrid, sender);
            if (index >= 0) _viewModel.CategoryExtList.RemoveAt(index);
        }

        /// <summary>
        /// Each chosen category that is not listed yet goes to the end of the list.
        /// </summary>
        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            var selector = new CategorySelectorWindow(_viewModel._doc) { Owner = this };
            if (selector.ShowDialog() != true) return;
            foreach (var category in selector.SelectedCategories)
            {
                if (_viewModel.CategoryExtList.All(ext => ext.BuildInCat != category))
                {
                    _viewModel.CategoryExtList.Add(new CategoryExt(_viewModel._doc, category));
                }
            }
        }

        private void BtnJoin_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
