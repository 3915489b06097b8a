/*
 * Extension method that lazily yields every descendant of type T in a WPF visual tree, depth
 * first, with each parent before its children.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Meltenex.Infrastructure.WpfHelpers
{
    public static class ControlHelper
    {
        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject dependencyObject) where T : DependencyObject
        {
            if (dependencyObject != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(dependencyObject); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(dependencyObject, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    // Recursion continues below a match as well, so nested matches are all
                    // returned. A null starting object yields an empty sequence.
                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }
    }
}
