/*
 * Checks RecentlyUsedFilesObservableCollection: newest entries first, a cap on length, a
 * re-inserted path moving to the top, and saving so that a new collection loads the same list.
 */
using System;
using System.Linq;
using ThopEasyPlus.MainWindow;
using Xunit;

namespace ThopEasyPlus.Tests.MainWindow
{
    [Collection(ApplicationStateCollection.Name)]
    public class RecentlyUsedFilesTests
    {
        [Fact]
        public void InsertedFilesMoveToTheTopStayWithinTheCapAndAreSaved()
        {
            var date = new DateTime(2015, 7, 3, 9, 5, 7);
            var files = new RecentlyUsedFilesObservableCollection();
            Assert.Empty(files);

            // Twelve inserts at index 0 leave the newest ten, 11 down to 2; 1 and 0 fall off the
            // end.
            for (int i = 0; i < 12; i++)
            {
                files.Insert(0, new RecentlyUsedFile("/data/" + i + ".log", date));
            }
            // Re-inserting 5 moves it to the top without a duplicate, so the list keeps ten
            // entries.
            files.Insert(0, new RecentlyUsedFile("/data/5.log", date));

            var expected = new[] { 5, 11, 10, 9, 8, 7, 6, 4, 3, 2 }.Select(i => "/data/" + i + ".log");
            Assert.Equal(expected, files.Select(file => file.FullPath));
            // A new instance loads the list saved by the inserts, including the date down to the
            // second.
            var reloaded = new RecentlyUsedFilesObservableCollection();
            Assert.Equal(expected, reloaded.Select(file => file.FullPath));
            Assert.Equal(date, reloaded[0].Date);
        }
    }
}
