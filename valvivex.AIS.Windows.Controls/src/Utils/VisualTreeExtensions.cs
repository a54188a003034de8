/*
 * Extension method for searching a WPF visual tree for descendants of a given type.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace valvivex.AIS.Windows.Controls.Utils
{
    public static class VisualTreeExtensions
    {
        /// <summary>
        /// Every descendant of type T in the visual tree, depth first.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject parent) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                // A match is yielded and its own children are still searched, so nested matches
                // appear as well, each parent before its descendants.
                if (child is T found)
                    yield return found;
                // Each level adds a nested iterator, so the work per item grows with tree depth.
                foreach (T descendant in child.FindVisualChildren<T>())
                    yield return descendant;
            }
        }
    }
}
