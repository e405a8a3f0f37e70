using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents page rendering information.   
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class PageRenderInfo
    {
        /// <summary>
        /// Initializes new instance of the PageRenderInfo class.
        /// </summary>
        /// <param name="pageNumber">Page number.</param>
        /// <param name="rowCount">Count of rows in rendered image.</param>
        /// <param name="columnCount">Count of columns in rendered image. </param>
        public PageRenderInfo(int pageNumber, int rowCount, int columnCount)
        {
            // The counts are not checked. GetRow and GetColumn rely on them to bound and split
            // tile indexes.
            PageNumber = pageNumber;
            RowCount = rowCount;
            ColumnCount = columnCount;
        }

        /// <summary>
        /// Gets page number.
        /// </summary>
        public int PageNumber { get; }

        /// <summary>
        ///  Gets count of rows in rendered image.
        /// </summary>
        public int RowCount { get; }

        /// <summary>
        ///  Gets count of columns in rendered image.
        /// </summary>
        public int ColumnCount { get; }

        /// <summary>
        /// Returns zero-based column number for tile with specified Index. 
        /// </summary>
        /// <param name="tileIndex">Tile index in image.</param>
        /// <returns>Zero-based column number of tile with specified index in image.</returns>
        public int GetColumn(int tileIndex)
        {
            // The column is what remains after removing whole rows. GetRow checks the index first,
            // so an out-of-range index throws here as well. For example, with 3 columns tile 7 is
            // in row 2, and its column is 7 - 2 * 3 = 1.
            return tileIndex - GetRow(tileIndex) * ColumnCount;
        }

        /// <summary>
        /// Returns zero-based row number for tile with specified Index.
        /// </summary>
        /// <param name="tileIndex">Tile index in image.</param>
        /// <returns>Zero-based row number of tile with specified index in image.</returns>
        public int GetRow(int tileIndex)
        {
            // Tiles are numbered from zero, row by row. A negative index is rejected before any
            // arithmetic is done.
            if (tileIndex < 0)
            {
                throw new ArgumentOutOfRangeException("tileIndex");
            }
            // Valid indexes run from 0 to RowCount * ColumnCount - 1, so 2 rows by 3 columns
            // accept 0 to 5. When either count is zero, every index throws here, so the division
            // below never divides by zero.
            if (tileIndex >= RowCount * ColumnCount)
            {
                throw new ArgumentOutOfRangeException("tileIndex");
            }
            // Integer division gives the zero-based row. For example, tile 7 with 3 columns is in
            // row 7 / 3 = 2.
            return tileIndex / ColumnCount;
        }
    }
}
