using System.Windows;
using System.Windows.Automation;
using System.Windows.Media;

namespace ObleRen.Controls
{
    internal static class DependencyObjectExtensions
    {
        /// <summary>
        /// Find the object of type T of the specified name in the visual tree.
        /// </summary>
        /// <typeparam name="T">Type T of the object which will be searched </typeparam>
        /// <param name="parent">Root object to search in.</param>
        /// <param name="childName">Name of the child to search for.</param>
        /// <param name="findIndex">Index of the child in the list matching in the
        /// same type and same name. Use this to specify which duplicate name to select.
        /// Index starts with 0.</param>
        /// <returns>Returns an object which matches the name and type of
        /// the specified search criteria.</returns>
        public static T FindChild<T>(
            this DependencyObject parent, 
            string childName,
            int findIndex) 
                where T : DependencyObject
        {
            int foundCount = 0;
            return FindChild<T>(parent, childName, findIndex, ref foundCount);
        }

        /// <summary>
        /// Depth-first search in visual child order; returns null when nothing matches or the
        /// parent is null.
        /// </summary>
        private static T FindChild<T>(
            DependencyObject parent,
            string childName, 
            int findIndex,
            ref int foundCount)
                where T : DependencyObject
        {
            // Confirm parent is valid. 
            if (parent == null) return null;

            T foundChild = null;

            // Traverse the visual tree an all the children recursively.
            // Get the child's count.
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);

                // If the child is not of the request child type child.
                T typedChild = child as T;
                // Children of another type are searched but never counted.
                if (typedChild == null)
                {
                    // Recursively drill down the tree 
                    foundChild = FindChild<T>(child, childName, findIndex, ref foundCount);

                    // If the child is found, break so we do not overwrite the found child.
                    if (foundChild != null) break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    var frameworkElement = child as FrameworkElement;

                    // If the child's name or automation id is set for search
                    if (frameworkElement != null && 
                        (frameworkElement.Name == childName || 
                            AutomationProperties.
                                GetAutomationId(frameworkElement) == childName))
                    {
                        // Find the element based on its index in the list
                        // of similar elements in the visual tree..
                        if (foundCount == findIndex)
                        {
                            // if the child's name of the search object matches, 
                            // get the found child.
                            foundChild = (T)child;
                            break;
                        }

                        // Used to track which child to find based on the list.
                        foundCount++;
                    }
                    else
                    {
                        // Recursively drill down the tree.
                        foundChild = FindChild<T>(child, childName, findIndex, ref foundCount);
                        
                        // If the child is found, break so we do not overwrite the found child.
                        if (foundChild != null)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // child element found.
                    foundChild = (T)child;
                    break;
                }
            }

            return foundChild;
        }
    }
}
