using System.Data;
using System.Linq;

namespace ThopEasyPlus.DataModel
{
    /// <summary>
    /// Helpers for the rows of the DataModel.
    /// </summary>
    public static class DataRowExtensions
    {
        /// <summary>
        /// While a row is being changed (RowChanging with Action Change), this is the name of the
        /// first column whose proposed value differs from its current one, or null when none does.
        /// </summary>
        public static string GetLastChangedColumnName(this DataRow row)
        {
            if (!row.HasVersion(DataRowVersion.Proposed) || !row.HasVersion(DataRowVersion.Current))
            {
                return null;
            }

            return row.Table.Columns.Cast<DataColumn>()
                      .Where(column => !Equals(row[column, DataRowVersion.Proposed], row[column, DataRowVersion.Current]))
                      .Select(column => column.ColumnName)
                      .FirstOrDefault();
        }
    }
}
