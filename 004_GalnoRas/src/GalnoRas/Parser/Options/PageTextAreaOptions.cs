using GalnoRas.Parser.Data;
using System.Linq;
using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents page params to extract a certain area as plain text with corresponding rectangle.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed partial class PageTextAreaOptions : PageAreaOptions
    {
        /// <summary>
        /// Represents page params to extract a certain area as plain text with corresponding rectangle. 
        /// </summary>
        /// <param name="useOcr">Use OCR when the text is extracted from raster graphics.</param>
        /// <param name="ocrOptions">OCR options.</param>
        public PageTextAreaOptions(bool useOcr, OcrOptions ocrOptions)
            : this((string)null, false, false, false, ocrOptions?.Rectangle)
        {
            // This form leaves the expression null and the three search flags false. It takes the
            // area from ocrOptions, which is null when ocrOptions is null.
            UseOcr = useOcr;
            OcrOptions = ocrOptions;
        }

        /// <summary>
        /// Represents page params to extract a certain area as plain text with corresponding rectangle.
        /// </summary>
        /// <param name="expression">Rectangle expressed as string - x,y,widht,height.</param>
        /// <param name="matchCase">Specifies whether the search is case-sensitive. The default value is <b>false</b>.</param>
        /// <param name="uniteSegments">Specifies whether all the segments should be joined together. Thee default value is <b>false</b>.</param>
        /// <param name="ignoreFormatting">Specifies whether formatting should be ignored. The default value is <b>false</b>.</param>
        /// <param name="rectangle">The area on the page.</param>
        /// <param name="rectangleTolerance">The rectangle tolerance.<br />
        /// This is a value that determines the character visibility on the page.<br />
        /// For example, if you specify rectangle that covers a half of the character, then <b>rectangleTolerance</b> &lt; 0.5 leads to the missing character, while <b>rectangleTolerance</b> &gt;= 0.5 leads to the presence of this character on the page.</param>
        public PageTextAreaOptions
            (string expression, bool matchCase, bool uniteSegments,
            bool ignoreFormatting, Rectangle rectangle, double rectangleTolerance)
            : base(rectangle, rectangleTolerance)
        {
            // This constructor leaves UseOcr false and OcrOptions null. Only the OCR form sets
            // them.
            Expression = expression;
            MatchCase = matchCase;
            UniteSegments = uniteSegments;
            IgnoreFormatting = ignoreFormatting;
        }

        /// <summary>
        /// Gets expression.
        /// </summary>
        public string Expression { get; }

        /// <summary>
        /// Gets a specifying whether the search is case-sensitive.
        /// </summary>
        public bool MatchCase { get; }

        /// <summary>
        /// Gets a specifying whether all the segments should be joined together.
        /// </summary>
        public bool UniteSegments { get; }

        /// <summary>
        /// Gets a specifying whether the formatting should be ignored.
        /// </summary>
        public bool IgnoreFormatting { get; }

        /// <summary>
        /// Gets a value that indicates whether OCR engine will recognize text from raster graphics.
        /// </summary>
        public bool UseOcr { get; }

        /// <summary>
        /// Gets OCR options.
        /// </summary>
        public OcrOptions OcrOptions { get; }
    }
}
