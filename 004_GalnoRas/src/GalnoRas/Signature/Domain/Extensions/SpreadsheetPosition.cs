/*
 * Extension holding a row and a column; the constructor sets both.
 */
namespace GalnoRas.Signature.Domain.Extensions
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public class SpreadsheetPosition : SignatureExtension
    {
        public SpreadsheetPosition(int row, int column)
        {
            this.Row = row;
            this.Column = column;
        }

        public int Row { get; set; }

        public int Column { get; set; }
    }
}
