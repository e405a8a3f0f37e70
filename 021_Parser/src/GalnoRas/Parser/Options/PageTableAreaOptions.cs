using GalnoRas.Parser.Templates;

namespace GalnoRas.Parser.Options
{
    using Rectangle = GalnoRas.Parser.Data.Rectangle;

    /// <summary>
    /// Represents options used in parsing process  that could be parsed based on table layout.
    /// </summary>
    public sealed class PageTableAreaOptions : PageAreaOptions
    {
        private readonly TemplateTableLayout tableLayout;

        /// <summary>
        /// Construct PageAreaOptions for parsing operation based on table layout
        /// </summary>
        /// <param name="tableLayout">Layout of the table</param>
        public PageTableAreaOptions(TemplateTableLayout tableLayout) : base((tableLayout == null) ? null : tableLayout.Rectangle)
        {
            // Null layout is stored and also leaves the base rectangle null.
            this.tableLayout = tableLayout;
        }

        internal override PlacedBounds CreateArea(int pageIndex)
        {
            // Combines the layout with the inherited rectangle and tolerance; the page index is
            // not used.
            return new LayoutCell(TableLayout, Rectangle, RectangleTolerance);
        }

        /// <summary>
        /// Gets table layout used to calculate the bounding rectangle of the table
        /// </summary>
        public TemplateTableLayout TableLayout => tableLayout;
    }
}
