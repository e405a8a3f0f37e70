using System.Runtime.InteropServices;
using DraneZo;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Pdf;

namespace GalnoRas.Watermark.Search.Watermarks
{
    /// <summary>
    /// Represents a possible watermark which is a vector.
    /// </summary>
    [ComVisible(false)]
    public class PdfVectorPossibleWatermark : PossibleWatermark
    {
        #region Constructors

        /// <summary>
        /// The color is used only when the operator collection is first built.
        /// </summary>
        internal PdfVectorPossibleWatermark(PdfPage page, Operator pdfOperator, System.Drawing.Color color)
        {
            this.page = page;
            this.pdfOperator = pdfOperator;
            this.color = color;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the content part which contains the possible watermark.
        /// </summary>
        public override ContentPart Parent
        {
            get
            {
                return this.page;
            }
        }

        /// <summary>
        /// Gets the collection of PDF operators to be able to work with possible watermark preserving its type.
        /// </summary>
        public PdfOperatorCollection PdfOperatorCollection
        {
            get
            {
                // The collection is built on first access and then cached. Later calls return the
                // same instance, with the colour fixed at that first build.
                if (this.pdfOperatorCollection == null)
                {
                    GalnoRas.Watermark.Watermarks.Color overlayTextCustomColor = ColorConverter.FromDrawingColor(this.color);
                    this.pdfOperatorCollection = new PdfOperatorCollection(this.pdfOperator, overlayTextCustomColor);
                }

                return this.pdfOperatorCollection;
            }
        }

        #endregion

        #region Internal Methods

        internal override void Detach()
        {
            // Detach removes only this one operator from the page's content stream. Any cached
            // operator collection is left as it is.
            this.page.GetAsposePage().Contents.Remove(this.pdfOperator);
        }

        #endregion

        #region Private Fields

        private readonly PdfPage page;
        private readonly Operator pdfOperator;
        private readonly System.Drawing.Color color;
        private PdfOperatorCollection pdfOperatorCollection;

        #endregion
    }
}
