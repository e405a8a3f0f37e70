using GalnoRas.Parser.Templates;
using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents the table area options.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class PageTableAreaOptions : PageAreaOptions
    {
        /// <summary>
        /// Represents the table area options.<br />
        /// <br />
        /// Sample usage:<br />
        /// <code>
        /// var layout = new TemplateTableLayout(new Rectangle(0, 5, 695, 92), 
        ///                                      headerRows: 1, headerColumns: 0,
        ///                                      footerRows: 0, footerColumns: 1,
        ///                                      repeatHeader: false, repeatFooter: false);
        /// var options = new PageTableAreaOptions(layout);
        /// var results = parser.ParseTable(0, options);
        /// </code>
        /// </summary>
        /// <param name="tableLayout">The custom table layout.</param>
        public PageTableAreaOptions(TemplateTableLayout tableLayout)
            :base(tableLayout?.Rectangle)
        {
            // The base rectangle is read from the layout with ?., so a null layout gives a null
            // Rectangle and a null TableLayout instead of an exception here.
            TableLayout = tableLayout;
        }

        /// <summary>
        /// Gets the custom table layout.
        /// </summary>
        public TemplateTableLayout TableLayout { get; }
    }
}
