namespace GalnoRas.Parser.Formatters
{
    /// <summary>
    /// TableCellBorders: represents table cell borders.
    /// </summary>
    public sealed class TableCellBorders
    {
        /// <summary>
        /// Flags for which sides of the cell have a visible border; read by PlainTableFrame only in
        /// cell-borders mode.
        /// </summary>
        private readonly bool hasLeft;
        private readonly bool hasTop;
        private readonly bool hasRight;
        private readonly bool hasBottom;

        /// <summary>
        /// TableCellBorders constructor.
        /// </summary>
        /// <param name="hasLeft">Present left border.</param>
        /// <param name="hasTop">Present top border.</param>
        /// <param name="hasRight">Present right border.</param>
        /// <param name="hasBottom">Present bottom border.</param>
        public TableCellBorders(bool hasLeft, bool hasTop, bool hasRight, bool hasBottom)
        {
            this.hasLeft = hasLeft;
            this.hasTop = hasTop;
            this.hasRight = hasRight;
            this.hasBottom = hasBottom;
        }

        /// <summary>
        /// Empty table cell borders.
        /// </summary>
        public static readonly TableCellBorders Empty = new TableCellBorders(false, false, false, false);

        /// <summary>
        /// Present left border.
        /// </summary>
        public bool HasLeft { get { return this.hasLeft; } }
        /// <summary>
        /// Present top border.
        /// </summary>
        public bool HasTop { get { return this.hasTop; } }
        /// <summary>
        /// Present right border.
        /// </summary>
        public bool HasRight  { get { return this.hasRight; } }
        /// <summary>
        /// Present bottom border.
        /// </summary>
        public bool HasBottom { get { return this.hasBottom; } }
    }
}
