/*
 * Reports a failed grid cell operation as an exception. The constructor can only be called inside
 * the assembly, and it records the cell, an error category and the offending value along with the
 * message and inner exception. Read-only properties give handlers those values.
 */
using System;
using System.Diagnostics;
namespace Aspose.Cells.GridDesktop.Data
{
    public class GridCellException : System.Exception
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private GridCell cell;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private GridCellErrorType errorType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string errorValue;
        /// <summary>
        /// The values are stored exactly as given, with no null checks. The message and inner
        /// exception go to the base Exception.
        /// </summary>
        internal GridCellException(GridCell cell, GridCellErrorType errorType, string errorValue, string message, System.Exception innerException):base(message, innerException)
        {
            this.cell = cell;
            this.errorType = errorType;
            this.errorValue = errorValue;
        }
        public GridCell Cell
        {
            get
            {
                return this.cell;
            }
        }
        public GridCellErrorType ErrorType
        {
            get
            {
                return this.errorType;
            }
        }
        public string ErrorValue
        {
            get
            {
                return this.errorValue;
            }
        }
    }
}
