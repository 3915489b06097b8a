/*
 * Keeps the recently used files as an observable list. The list is filled from the serializer on
 * construction and written back after every insertion. Errors while loading or saving are only
 * logged, so a failed load can leave the list partly filled or empty.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using log4net;

namespace ThopEasyPlus.MainWindow
{
    /// <summary>
    /// The recently used files, newest first, loaded from and saved through
    /// RecentlyUsedFilesSerializer. Inserting a file that is already listed moves it to the new
    /// place; the list keeps at most Constants.RecentlyUsedFilesListSize entries.
    /// </summary>
    public class RecentlyUsedFilesObservableCollection : ObservableCollection<RecentlyUsedFile>
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly RecentlyUsedFilesSerializer serializer = new RecentlyUsedFilesSerializer();

        public RecentlyUsedFilesObservableCollection()
        {
            try
            {
                // Empty lines are skipped. Adding through Items bypasses InsertItem, so no
                // deduplication, trimming or saving happens while loading.
                foreach (var line in serializer.LoadList().Where(line => !string.IsNullOrEmpty(line)))
                {
                    Items.Add(RecentlyUsedFile.GetFromDeserializedValue(line));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        protected override void InsertItem(int index, RecentlyUsedFile item)
        {
            var existingIndex = IndexOf(item);
            if (existingIndex >= 0)
            {
                RemoveAt(existingIndex);
                // Removing the earlier entry shortens the list by one, so the index is clamped.
                // Example: Count 5, item at 2, Insert(5), then Count 4 after removal and the index
                // becomes 4.
                index = Math.Min(index, Count);
            }

            base.InsertItem(index, item);
            // Drops entries from the end, the oldest ones, until the size limit holds again.
            while (Count > Constants.RecentlyUsedFilesListSize)
            {
                RemoveAt(Count - 1);
            }

            try
            {
                serializer.SaveList(this.Select(file => file.ConvertToSerializableString()).ToList());
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }
    }
}
