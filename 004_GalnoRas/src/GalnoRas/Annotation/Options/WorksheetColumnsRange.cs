/*
 * Describes a span of worksheet columns, from firstColumn to lastColumn, on one worksheet picked
 * either by index or by name. Each constructor sets only one of the two, so the other keeps its
 * field default.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Annotation.Options
{
    [ComVisible(false)]
    public class WorksheetColumnsRange
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int firstColumn;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int lastColumn;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int worksheetIndex = -1;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string worksheetName = string.Empty;

        /// <summary>
        /// Picks the worksheet by index, and worksheetName stays empty.
        /// </summary>
        public WorksheetColumnsRange(int worksheetIndex, int firstColumn, int lastColumn)
        {
            this.worksheetIndex = worksheetIndex;
            this.firstColumn = firstColumn;
            this.lastColumn = lastColumn;
        }

        /// <summary>
        /// Picks the worksheet by name, and worksheetIndex stays -1.
        /// </summary>
        public WorksheetColumnsRange(string worksheetName, int firstColumn, int lastColumn)
        {
            this.worksheetName = worksheetName;
            this.firstColumn = firstColumn;
            this.lastColumn = lastColumn;
        }
    }
}
