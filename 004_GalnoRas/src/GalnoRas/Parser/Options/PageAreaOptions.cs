using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents the page area options.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class PageAreaOptions
    {
        /// <summary>
        /// Represents the page area options.
        /// </summary>
        /// <param name="rectangle">The area on the page.</param>
        /// <param name="rectangleTolerance">The rectangle tolerance.<br />
        /// This is a value that determines the character visibility on the page.<br />
        /// For example, if you specify rectangle that covers a half of the character, then <b>rectangleTolerance</b> &lt; 0.5 leads to the missing character, while <b>rectangleTolerance</b> &gt;= 0.5 leads to the presence of this character on the page.</param>
        public PageAreaOptions(Data.Rectangle rectangle, double rectangleTolerance)
        {
            // Rectangle may be null, because PageTableAreaOptions and PageTextAreaOptions pass a
            // rectangle read with ?.
            Rectangle = rectangle;
            // The tolerance is the covered fraction of a character at which the character counts
            // as inside the area. A rectangle covering half a character keeps it at 0.5 and drops
            // it at 0.49. No range check is made.
            RectangleTolerance = rectangleTolerance;
        }

        /// <summary>
        /// Gets the area on the page.
        /// </summary>
        public Data.Rectangle Rectangle { get; }

        /// <summary>
        /// Gets the rectangle tolerance.<br />
        /// This is a value that determines the character visibility on the page.<br />
        /// For example, if you specify rectangle that covers a half of the character, then <b>RectangleTolerance</b> &lt; 0.5 leads to the missing character, while <b>RectangleTolerance</b> &gt;= 0.5 leads to the presence of this character on the page.
        /// </summary>
        public double RectangleTolerance { get; }
    }
}
