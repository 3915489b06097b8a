/*
 * Reads and writes the recently used files list as one path per line in the file at
 * ApplicationPaths.RecentlyUsedFiles. Loading returns at most Constants.RecentlyUsedFilesListSize
 * entries, while saving writes the list as given. Any failure is rethrown as a plain Exception
 * that carries only the original message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace ThopEasyPlus.MainWindow
{
    public class RecentlyUsedFilesSerializer
    {
        public List<String> LoadList()
        {
            var recentlyUsedFiles = new List<String>();
            try
            {
                if (File.Exists(ApplicationPaths.RecentlyUsedFiles))
                {
                    recentlyUsedFiles = File.ReadAllLines(ApplicationPaths.RecentlyUsedFiles).ToList();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Exception while reading RecentlyUsedFiles list: " + ex.Message);
            }

            // A missing file yields an empty list; only the first entries up to the size limit are
            // kept, in file order.
            return recentlyUsedFiles.Take(Constants.RecentlyUsedFilesListSize).ToList();
        }

        public void SaveList(List<String> list)
        {
            try
            {
                if (!File.Exists(ApplicationPaths.RecentlyUsedFiles))
                {
                    var path = Path.GetDirectoryName(ApplicationPaths.RecentlyUsedFiles);
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    // Creates the folder and an empty file first; WriteAllLines below would create
                    // the file but not a missing folder.
                    File.Create(ApplicationPaths.RecentlyUsedFiles).Close();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Exception while creating RecentlyUsedFiles list: " + ex.Message);
            }

            try
            {
                // Overwrites the whole file; the list is not cut to the size limit here.
                File.WriteAllLines(ApplicationPaths.RecentlyUsedFiles, list);
            }
            catch (Exception ex)
            {
                throw new Exception("Exception while writing into RecentlyUsedFiles list: " + ex.Message);
            }
        }
    }
}
