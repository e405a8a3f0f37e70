/*
 * Immutable set of four flags recording which sides of a table cell have a border line.
 */
using System;

namespace GalnoRas.Parser.Legacy.Formatters
{    
	#pragma warning disable 1591
	[Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
 	public sealed class TableCellBorders
    {
        /// <summary>
        /// All sides off; TableCell uses this when no borders are given.
        /// </summary>
        public static readonly TableCellBorders Empty = new TableCellBorders(false, false, false, false);

        public bool HasLeft { get; }

		public bool HasTop { get; }

		public bool HasRight { get; }

		public bool HasBottom { get; }

        public TableCellBorders(bool hasLeft, bool hasTop, bool hasRight, bool hasBottom)
        {
            this.HasLeft = hasLeft;
            this.HasTop = hasTop;
            this.HasRight = hasRight;
            this.HasBottom = hasBottom;
        }
    }
    #pragma warning restore 1591
}
