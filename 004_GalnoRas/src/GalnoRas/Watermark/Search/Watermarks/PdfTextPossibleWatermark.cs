using System.Runtime.InteropServices;
using DraneZo.Text;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Pdf;

namespace GalnoRas.Watermark.Search.Watermarks
{
    /// <summary>
    /// Represents a possible watermark which is a text in PDF text document.
    /// </summary>
    [ComVisible(false)]
    public class PdfTextPossibleWatermark : PossibleWatermark
    {
        #region Constructors

        /// <summary>
        /// The formatted fragment collection is built once over this same text fragment. Edits made
        /// through the collection therefore change the fragment that Text reads.
        /// </summary>
        internal PdfTextPossibleWatermark(PdfPage page, TextFragment textFragment)
        {
            this.page = page;
            this.textFragment = textFragment;
            this.formattedTextFragments = new PdfTextFormattedTextFragmentCollection(textFragment);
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
        /// Gets the width of this PossibleWatermark.
        /// </summary>
        public override double Width
        {
            get
            {
                // Width and height come from the fragment's rectangle. X and Y come from its
                // position indents.
                return this.textFragment.Rectangle.Width;
            }
        }

        /// <summary>
        /// Gets the height of this PossibleWatermark.
        /// </summary>
        public override double Height
        {
            get
            {
                return this.textFragment.Rectangle.Height;
            }
        }

        /// <summary>
        /// Gets the X coordinate of this PossibleWatermark.
        /// </summary>
        public override double X
        {
            get
            {
                return this.textFragment.Position.XIndent;
            }
        }

        /// <summary>
        /// Gets the Y coordinate of this PossibleWatermark.
        /// </summary>
        public override double Y
        {
            get
            {
                return this.textFragment.Position.YIndent;
            }
        }

        /// <summary>
        /// Gets an angle of rotation for the watermark.
        /// </summary>
        public override double RotateAngle
        {
            get
            {
                // Rotation is not read from the fragment and is always reported as zero.
                return 0.0;
            }
        }

        /// <summary>
        /// Gets or sets the text associated with this PossibleWatermark.
        /// </summary>
        public override string Text
        {
            get
            {
                return this.textFragment.Text;
            }
            set
            {
                // Writes go through the formatted fragment collection, while the getter reads the
                // fragment's text directly.
                this.FormattedTextFragments.SetText(value);
            }
        }

        /// <summary>
        /// Gets the fragments which represents the text.
        /// </summary>
        public override FormattedTextFragmentCollection FormattedTextFragments
        {
            get
            {
                return this.formattedTextFragments;
            }
        }

        /// <summary>
        /// Gets the unit of measurement used for the possible watermark's values.
        /// </summary>
        public override UnitOfMeasurement UnitOfMeasurement
        {
            get
            {
                // Values are taken unchanged from DraneZo text fragment coordinates, which are
                // in points.
                return UnitOfMeasurement.Point;
            }
        }

        #endregion

        #region Internal Methods

        internal override void Detach()
        {
            // Detach blanks the fragment's text. The fragment itself is not removed from the page.
            this.textFragment.Text = string.Empty;
        }

        #endregion

        #region Private Fields

        private readonly PdfPage page;
        private readonly TextFragment textFragment;
        private readonly FormattedTextFragmentCollection formattedTextFragments;

        #endregion
    }
}
