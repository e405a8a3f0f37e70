/*
 * Exposes a WordArt shape's text path as exactly one fragment. Removing it blanks the text and
 * resets the formatting to defaults. Creating one overwrites the text and formatting in place, so
 * the index argument has no effect on placement.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using ZenbeMex.Drawing;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Watermarks;

namespace GalnoRas.Watermark.Contents.WordProcessing
{
    /// <summary>
    /// Encapsulates formatted text fragment collection of word processing watermarkable content.
    /// </summary>
	[ComVisible(false)]
    public class WordProcessingWordArtShapeFormattedTextFragmentCollection : WordProcessingFormattedTextFragmentCollection
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Shape shape;

        internal WordProcessingWordArtShapeFormattedTextFragmentCollection(Shape shape) : base(FormattedTextFragmentCollectionType.SingleFragment)
        {
            this.shape = shape;
            GetItems().Add(new WordProcessingWordArtShapeFormattedTextFragment(shape));
        }

        internal override string GetText()
        {
            return shape.TextPath.Text;
        }

        internal override void OnItemRemoving(FormattedTextFragment item)
        {
            shape.TextPath.Text = string.Empty;
            ApplyFormatting(CreateDefaultFont(), GetDefaultForegroundColor());
        }

        internal override FormattedTextFragment CreateFragment(int index, string text, Font font, Color foregroundColor, Color backgroundColor)
        {
            shape.TextPath.Text = text;
            ApplyFormatting(font, foregroundColor);
            return new WordProcessingWordArtShapeFormattedTextFragment(shape);
        }

        private void ApplyFormatting(Font font, Color color)
        {
            shape.TextPath.FontFamily = font.FamilyName;
            // The size is rounded to a whole number before it is stored as a double, so 10.6
            // becomes 11.
            shape.TextPath.Size = (double)MathHelpers2.RoundToInt(font.Size);
            shape.TextPath.Bold = font.Bold;
            shape.TextPath.Italic = font.Italic;
            shape.TextPath.Underline = font.Underline;
            shape.TextPath.StrikeThrough = font.Strikeout;
            // The color goes to the shape fill, which the fragment reads back as its foreground
            // color.
            shape.FillColor = ColorConverter.Convert(color);
        }
    }
}
