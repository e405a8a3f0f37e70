using System.Diagnostics;
using System.Runtime.InteropServices;
using ZenbeMex.Drawing;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Watermarks;

namespace GalnoRas.Watermark.Contents.WordProcessing
{
    /// <summary>
    /// Encapsulates formatted text fragment of word processing watermarkable content.
    /// </summary>
    [ComVisible(false)]
    public class WordProcessingWordArtShapeFormattedTextFragment : FormattedTextFragment
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Shape shape;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Font font;

        /// <summary>
        /// The font is captured once, here, while the text and foreground colour are read live from
        /// the shape.
        /// </summary>
        internal WordProcessingWordArtShapeFormattedTextFragment(Shape shape)
        {
            this.shape = shape;
            // The TextPath underline and strikethrough flags map directly onto the font flags.
            font = FontHelper.CreateFont(shape.TextPath.FontFamily, (float)shape.TextPath.Size, shape.TextPath.Bold, shape.TextPath.Italic, shape.TextPath.Underline, shape.TextPath.StrikeThrough);
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>The text.</value>
        public override string Text
        {
            get
            {
                return shape.TextPath.Text;
            }
        }

        /// <summary>
        /// Gets the font.
        /// </summary>
        /// <value>The font.</value>
        public override Font Font
        {
            get
            {
                return font;
            }
        }

        /// <summary>
        /// Gets the color of the foreground.
        /// </summary>
        /// <value>The color of the foreground.</value>
        public override Color ForegroundColor
        {
            get
            {
                // The foreground colour is taken from the shape fill, not from any text
                // formatting.
                return ColorConverter.Convert(shape.Fill.ForeColor);
            }
        }

        /// <summary>
        /// Gets the color of the background.
        /// </summary>
        /// <value>The color of the background.</value>
        public override Color BackgroundColor
        {
            get
            {
                // WordArt carries no background, so this is always Color.Empty.
                return Color.Empty;
            }
        }
    }
}
