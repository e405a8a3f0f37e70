/*
 * Describes a text watermark to be drawn: its text, font, colors, alignment and padding, with the
 * base Opacity applied to the colors on request. Its size comes from
 * TextWatermarkMetrics.MeasureTextSize, and BuildResult hands the watermark and a page margins
 * object to a new TextWatermarkMetrics. DeepClone and IsSameAs copy and compare the same fields
 * (text, font family, size and style, both colors, padding and alignment) and leave the remaining
 * settings to the base class.
 */
using System.Drawing;
using System.Diagnostics.CodeAnalysis;


namespace GalnoRas.Watermark.Watermarks
{
    /// <summary>
    /// Text watermark with common configuration 
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class TextWatermark : Watermark
    {
        /// <summary>
        /// Zero padding used only by MeasurePadding, so that measurement covers the bare text.
        /// </summary>
        private static readonly Thickness defaultPadding = new Thickness(0, 0, 0, 0);

        private string text;
        private Font font;
        private Color foregroundColor;
        private Color backgroundColor;
        private TextAlignment textAlignment;
        private Thickness padding;

        /// <summary>
        /// Gets or sets the watermark text.
        /// </summary>
        public string Text
        {
            get
            {
                return this.text;
            }

            set
            {
                // The value is passed to ArgumentGuard2.RequireNotNullOrEmpty before it is stored.
                ArgumentGuard2.RequireNotNullOrEmpty("value", value);
                text = value;
            }
        }

        /// <summary>
        /// Gets the font.
        /// </summary>
        public Font Font
        {
            get
            {
                return this.font;
            }
        }

        /// <summary>
        /// Gets or sets the foreground color.
        /// </summary>
        public Color ForegroundColor
        {
            get
            {
                return this.foregroundColor;
            }

            set
            {
                foregroundColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        public Color BackgroundColor
        {
            get
            {
                return this.backgroundColor;
            }

            set
            {
                backgroundColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the text alignment.
        /// </summary>
        public TextAlignment TextAlignment
        {
            get
            {
                return this.textAlignment;
            }

            set
            {
                textAlignment = value;
            }
        }

        internal override bool IsSearchable
        {
            get { return false; }
        }

        internal override bool HasContent
        {
            get { return true; }
        }

        /// <summary>
        /// Combines the stored color with the base Opacity through ColorConverter.ApplyOpacity; the
        /// stored field keeps its own value.
        /// </summary>
        internal Color GetForegroundColorWithOpacity()
        {
            return ColorConverter.ApplyOpacity(this.foregroundColor, Opacity);
        }

        internal Color GetBackgroundColorWithOpacity()
        {
            return ColorConverter.ApplyOpacity(this.backgroundColor, Opacity);
        }

        /// <summary>
        /// Measured size of the text in its font with the current padding included, recomputed on
        /// every read.
        /// </summary>
        internal override DoublePoint CreateOptions
        {
            get { return TextWatermarkMetrics.MeasureTextSize(this.text, this.font, this.padding); }
        }

        /// <summary>
        /// Gets the padding around watermark.
        /// Can be used for watermark positioning fine tuning to create proper watermark layout.
        /// </summary>
        public Thickness Padding
        {
            get
            {
                return this.padding;
            }
        }

        internal override Watermark DeepClone()
        {
            // The Font is rebuilt from family name, size and style, so the clone does not share
            // the Font instance with this watermark.
            TextWatermark newWatermark = new TextWatermark(this.text, new Font(this.font.FamilyName, this.font.Size, this.font.Style));
            // Base settings first, then the text-specific fields that the constructor does not
            // take.
            Watermark.CopySettings(this, newWatermark);
            newWatermark.backgroundColor = backgroundColor;
            newWatermark.foregroundColor = foregroundColor;
            newWatermark.padding = padding;
            newWatermark.TextAlignment = this.TextAlignment;
            return newWatermark;
        }

        internal override bool IsSameAs(Watermark v)
        {
            var otherWatermark = v as TextWatermark;

            // Fonts are compared by family name, size and style instead of by reference, matching
            // what DeepClone copies, so a clone compares equal to its source as far as these
            // fields go.
            if (otherWatermark == null || !otherWatermark.text.Equals(text) || !otherWatermark.font.FamilyName.Equals(font.FamilyName)
                    || !otherWatermark.font.Size.Equals(font.Size) || !otherWatermark.font.Style.Equals(font.Style)) return false;

            if (!otherWatermark.backgroundColor.Equals(backgroundColor) || !otherWatermark.foregroundColor.Equals(foregroundColor)
                || !otherWatermark.padding.Equals(padding) || !otherWatermark.TextAlignment.Equals(this.TextAlignment)) return false;

            return base.IsSameAs(v);
        }

        /// <summary>
        /// Each call creates a new metrics object bound to this watermark and the given parent.
        /// </summary>
        internal override WatermarkBase2 BuildResult(PageMarginsBase parent)
        {
            return new TextWatermarkMetrics(this, parent);
        }

        /// <summary>
        /// Measures the text with zero padding and sets the third Thickness value to 11% of the
        /// measured X, the rest to 0. Example: a measured X of 200 gives padding (0, 0, 22, 0). Any
        /// earlier padding is replaced, not added to.
        /// </summary>
        internal void MeasurePadding()
        {
            DoublePoint measuredText = TextWatermarkMetrics.MeasureTextSize(this.text, this.font, defaultPadding);
            this.padding = new Thickness(0, 0, measuredText.GetX() * 0.11, 0);
        }
    }
}
