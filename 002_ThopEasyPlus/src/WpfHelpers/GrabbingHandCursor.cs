/*
 * Returns a cursor loaded from the file at Constants.GrabbingHandUrl when that file exists, and
 * the standard hand cursor otherwise. A relative path is resolved against the current working
 * directory, and each call that finds the file creates a new Cursor.
 */
using System.IO;
using System.Windows.Input;

namespace ThopEasyPlus.WpfHelpers
{
    public class GrabbingHandCursor
    {
        public static Cursor GetCursor()
        {
            Cursor grabbingHandCursor;

            // try to load from directory
            if (File.Exists(Constants.GrabbingHandUrl))
            {
                string fullPath = Path.GetFullPath(Constants.GrabbingHandUrl);
                grabbingHandCursor = new Cursor(fullPath);
            }
            else
            {
                grabbingHandCursor = Cursors.Hand;
            }

            return grabbingHandCursor;
        }
    }
}
