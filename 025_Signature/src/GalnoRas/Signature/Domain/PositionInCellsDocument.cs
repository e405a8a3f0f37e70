/*
 * Holds a position as a column number and a row number. Both are plain mutable integers with no
 * range checks, so zero or negative values are stored exactly as given.
 */
namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Position in Cells document
    /// </summary>
    public class PositionInCellsDocument
    {
        /// <summary>
        /// Both fields stay zero until their setters are called.
        /// </summary>
        private int _columnNumber;
        private int _rowNumber;

        /// <summary>
        /// Column number 
        /// </summary>
        public int ColumnNumber
        {
            get 
            { 
                return _columnNumber; 
            }
            set 
            { 
                _columnNumber = value; 
            }
        }

        /// <summary>
        /// Row number
        /// </summary>
        public int RowNumber
        {
            get 
            { 
                return _rowNumber; 
            }
            set 
            { 
                _rowNumber = value; 
            }
        }
    }
}
