/*
 * Presents one text segment of a PDF text fragment as a formatted text fragment. Text and both
 * colors are read from the segment on every access. The font is built once in the constructor from
 * the segment's font name and size, with every style flag false. The parent fragment and the
 * segment are both kept for internal use by the fragment collection.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using DraneZo.Text;
using GalnoRas.Watermark.Search;
using Color = GalnoRas.Watermark.Watermarks.Color;
using Font = GalnoRas.Watermark.Watermarks.Font;

namespace GalnoRas.Watermark.Contents.Pdf
{
    /// <summary>
    /// Defines a fragment of formatted text in PDF document.
    /// </summary>
    [ComVisible(false)]
    public class PdfFormattedTextFragment : FormattedTextFragment
    {
        /// <summary>
        /// Fixed at construction; the Font getter returns this object and does not re-read the
        /// segment.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Font font;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TextFragment fragment;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TextSegment segment;

        /// <summary>
        /// The segment must carry a text state with a font, since its name and size are read here.
        /// </summary>
        internal PdfFormattedTextFragment(TextFragment fragment, TextSegment segment)
        {
            SetTextFragment(fragment);
            SetTextSegment(segment);
            font = FontHelper.CreateFont(
                segment.TextState.Font.FontName,
                segment.TextState.FontSize,
                false, false, false, false);
        }

        /// <summary>
        /// The text of the fragment.
        /// </summary>
        public override string Text
        {
            get
            {
                // Read live from the segment, so a segment whose text the collection cleared on
                // removal shows as empty.
                return GetTextSegment().Text;
            }
        }

        /// <summary>
        /// The font information for the fragment.
        /// </summary>
        public override Font Font
        {
            get
            {
                return font;
            }
        }

        /// <summary>
        /// The foreground color of the text fragment.
        /// </summary>
        public override Color ForegroundColor
        {
            get
            {
                // Converted from the segment's text state on each call, so later color changes on
                // the segment are visible.
                return ColorConverter.ConvertColor(GetTextSegment().TextState.ForegroundColor);
            }
        }

        /// <summary>
        /// The background color of the text fragment.
        /// </summary>
        public override Color BackgroundColor
        {
            get
            {
                return ColorConverter.ConvertColor(GetTextSegment().TextState.BackgroundColor);
            }
        }

        internal TextFragment GetTextFragment()
        {
            return fragment;
        }

        private void SetTextFragment(TextFragment value)
        {
            fragment = value;
        }

        internal TextSegment GetTextSegment()
        {
            return segment;
        }

        /// <summary>
        /// Lets the segment be replaced after construction, but Font keeps the value built from the
        /// original segment.
        /// </summary>
        internal void SetTextSegment(TextSegment value)
        {
            segment = value;
        }
    }
}
