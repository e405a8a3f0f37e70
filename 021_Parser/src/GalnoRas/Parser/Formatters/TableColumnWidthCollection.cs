using System.Collections.Generic;

namespace GalnoRas.Parser.Formatters
{
    /// <summary>
    /// Represents collection of empty column widths in characters for non-empty columns in the table.
    /// </summary>
    public sealed class TableColumnWidthCollection
    {
        /// <summary>
        /// Keys are zero-based column indexes; a column with no entry has no stored width and reads
        /// back as null.
        /// </summary>
        private readonly Dictionary<int, int?> columnWidths;

        /// <summary>
        /// Creates new instance of collection.
        /// </summary>
        public TableColumnWidthCollection()
        {
            columnWidths = new Dictionary<int, int?>();
        }

        /// <summary>
        /// Gets width of the column specified by its zero-based <paramref name="index"/>.
        /// Sets width characters of column specified by its zero-based <paramref name="index"/>.
        /// </summary>
        /// <param name="index">Zero-based index that specifies table column for operation.</param>
        /// <returns>Count of column width characters.</returns>
        public int? this[int index]
        {
            get
            {
                // Reading an index that was never set returns null instead of throwing, so callers
                // can treat every column as optional.
                if (columnWidths.ContainsKey(index) == false)
                {
                    return null;
                }

                return columnWidths[index];
            }
            set
            {
                // Assigning null removes the entry rather than storing a null value, so a cleared
                // column looks the same as one that was never set.
                if (value == null)
                {
                    columnWidths.Remove(index);
                }
                else
                {
                    columnWidths[index] = value;
                }
            }
        }

        /// <summary>
        /// Removes all column widths in the collection.
        /// </summary>
        public void Clear()
        {
            columnWidths.Clear();
        }
    }
}
