using System;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Page tile render info
    /// It is assumed that a single row has the same height and a single column has the same width.
    /// </summary>
    public sealed class PageRenderInfo
    {
        private readonly int pageNumber;
        private readonly int rowCount;
        private readonly int columnCount;

        /// <summary >
        /// Create page render info
        /// </summary>
        /// <param name="pageNumber">source page number</ param>
        /// <param name="rowCount">number of rows</ param>
        /// <param name="columnCount">number of columns</ param>
        public PageRenderInfo(int pageNumber, int rowCount, int columnCount)
        {
            // Counts are not validated here; a zero column count makes every GetRow call throw
            // before division.
            this.pageNumber = pageNumber;
            this.rowCount = rowCount;
            this.columnCount = columnCount;
        }

        /// <summary >
        /// Gets source page number
        /// </summary>
        public int PageNumber => pageNumber;

        /// <summary >
        /// Gets number of rows in tiled page
        /// </summary>
        public int RowCount => rowCount;

        /// <summary >
        /// Gets number of columns in tiled page
        /// </summary>
        public int ColumnCount => columnCount;

        /// <summary >
        /// Gets page tile column
        /// </summary>
        /// <param name="tileIndex">page tile index</ param>
        public int GetColumn(int tileIndex)
        {
            // Use integer division to calculate how many full rows fit in to TileIndex
            // Subtract this from TileIndex to get the column position
            return tileIndex - GetRow(tileIndex) * columnCount;
        }

        /// <summary >
        /// Gets page tile row
        /// </summary>
        /// <param name="tileIndex">page tile index</ param>
        public int GetRow(int tileIndex)
        {
            // Valid indexes are 0 to rowCount*columnCount-1 in row-major order; e.g. 2 rows by 3
            // columns accepts 0..5.
            if (tileIndex < 0 || tileIndex >= rowCount * columnCount)
            {
                throw new ArgumentOutOfRangeException("tileIndex");
            }
            // Row-major: with 3 columns, tile 4 is in row 1 and, via GetColumn, column 1.
            return tileIndex / columnCount;
        }
    }
}
