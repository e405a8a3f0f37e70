using System;
using System.Collections.Generic;

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Parameters used during parsing table layout.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class TableAreaDetectorParameters
    {
        /// <summary>
        /// Each limit is nullable, and null means the limit is not applied.
        /// </summary>
        private int? minRowCount;
        private int? minColumnCount;
        /// <summary>
        /// The shown detector never reads this value.
        /// </summary>
        private bool? hasMergedCells;
        /// <summary>
        /// The shown detector does not read this value either. It is used inside ParseTableLayout,
        /// which is given the whole parameter object.
        /// </summary>
        private int? minVerticalSpace;
        /// <summary>
        /// When parameters are given, this rectangle bounds the search. A null rectangle means the
        /// whole page.
        /// </summary>
        private Rectangle rectangle;
        /// <summary>
        /// When this holds two or more values, column lines are taken from it instead of being
        /// found from the text.
        /// </summary>
        private IList<double> verticalSeparators;

        /// <summary>
        /// Gets or sets minimum row count.
        /// </summary>
        public int? MinRowCount
        {
            get
            {
                return minRowCount;
            }
            set
            {
                minRowCount = value;
            }
        }

        /// <summary>
        /// Gets or sets minimum column count.
        /// </summary>
        public int? MinColumnCount
        {
            get
            {
                return minColumnCount;
            }
            set
            {
                minColumnCount = value;
            }
        }

        /// <summary>
        /// Indicates if layout contains merged cells.
        /// </summary>
        public bool? HasMergedCells
        {
            get
            {
                return hasMergedCells;
            }
            set
            {
                hasMergedCells = value;
            }
        }

        /// <summary>
        /// Gets or sets min space between vertical lines.
        /// </summary>
        public int? MinVerticalSpace
        {
            get
            {
                return minVerticalSpace;
            }
            set
            {
                minVerticalSpace = value;
            }
        }

        /// <summary>
        /// Gets or sets rectangle area where layout is positioned.
        /// </summary>
        public Rectangle Rectangle
        {
            get
            {
                return rectangle;
            }
            set
            {
                rectangle = value;
            }
        }

        /// <summary>
        /// Gets or sets collection of vertical lines.
        /// </summary>
        public IList<double> VerticalSeparators
        {
            get
            {
                return verticalSeparators;
            }
            set
            {
                verticalSeparators = value;
            }
        }
    }
}
