/*
 * Represents one recent-files entry with its path, file name, date and an icon chosen by the
 * path's ending, and round-trips through a "path;date" string in the invariant FMT format.
 * Equality and hash use FullPath alone, case-sensitively, so two entries for one path with
 * different dates are equal.
 */
using System.Drawing;
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace ThopEasyPlus.MainWindow
{
    public class RecentlyUsedFile
    {
        private const string FMT = "yyyy-MM-dd HH:mm:ss.fffffff";

        public RecentlyUsedFile(string path, DateTime date)
        {
            FullPath = path;
            Name = Path.GetFileName(path);
            Date = date;

            // The ending is matched without a dot. A "thpx" path does not end in "thp", and any
            // other ending gets the log icon.
            if (FullPath.EndsWith("thp", StringComparison.OrdinalIgnoreCase))
            {
                Icon = ThopEasyPlusRes.MainWindowRes.ThpPng;
            }
            else if (FullPath.EndsWith("thpx", StringComparison.OrdinalIgnoreCase))
            {
                Icon = ThopEasyPlusRes.MainWindowRes.ThpxPng;
            }
            else
            {
                Icon = ThopEasyPlusRes.MainWindowRes.LogPng;
            }
        }

        public string Name { get; private set; }
        public string FullPath { get; private set; }
        public DateTime Date { get; private set; }
        public Bitmap Icon { get; private set; }

        public static RecentlyUsedFile GetFromDeserializedValue(string pathAndDateString)
        {
            // The path is the text before the first ';' and the date is the text after the last.
            // With no ';', both are the whole string, the date parse fails and Date becomes
            // DateTime.MinValue. pathAndDateString must not be null.
            var path = pathAndDateString.Split(';').FirstOrDefault();
            var dateString = pathAndDateString.Split(';').LastOrDefault();

            DateTime date;
            DateTime.TryParseExact(dateString, FMT, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out date);

            try
            {
                var fileName = Path.GetFileName(path);
            }
            catch (Exception) { }

            return new RecentlyUsedFile(path, date);
        }

        public string ConvertToSerializableString()
        {
            // Seven fraction digits keep full tick precision, so GetFromDeserializedValue parses
            // this string back to the same Date.
            return FullPath + ";" + Date.ToString(FMT, CultureInfo.InvariantCulture);
        }

        public override int GetHashCode()
        {
            return FullPath == null ? 0 : FullPath.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((RecentlyUsedFile)obj);
        }

        protected bool Equals(RecentlyUsedFile other)
        {
            return string.Equals(FullPath, other.FullPath);
        }
    }
}
