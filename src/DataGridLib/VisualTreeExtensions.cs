using System.Windows;
using System.Windows.Media;

namespace LanvoRo.DataGridLib
{
    public static class VisualTreeExtensions
    {
        /// <summary>
        /// The nearest visual ancestor of type T, or null when there is none.
        /// </summary>
        public static T GetParent<T>(this DependencyObject child) where T : DependencyObject
        {
            var parent = VisualTreeHelper.GetParent(child);
            while (parent != null && parent is not T)
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as T;
        }
    }
}
