/*
 * Exposes one Visio text element as a formatted fragment. The text is read from the wrapped Txt on
 * every access, while font and colors are fixed at construction from a WatermarkTextStyle, with
 * defaults for any style value that is missing.
 */
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Watermarks;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Color = GalnoRas.Watermark.Watermarks.Color;

namespace GalnoRas.Watermark.Contents.Diagram
{
    /// <summary>
    /// File content text fragment
    /// </summary>
    [ComVisible(false)]
    public class DiagramFormattedTextFragment : FormattedTextFragment
    {
        /// <summary>
        /// Returns the text.
        /// </summary>
        public override string Text => GetTxt().Value;

        /// <summary>
        /// Returns the font of the text.
        /// </summary>
        public override Font Font => font;

        /// <summary>
        /// Returns the foreground color of the text.
        /// </summary>
        public override Color ForegroundColor => color;

        /// <summary>
        /// Returns the background color of the text.
        /// </summary>
        public override Color BackgroundColor => backgroundColor;

        internal DiagramFormattedTextFragment(Aspose.Diagram.Txt sourceTxt, WatermarkTextStyle style)
        {
            txt = sourceTxt;

            string familyName = style.GetFontFamily();
            // A missing size becomes 1, and missing bold, italic and word-wrap values become
            // false.
            float size = style.GetFontSize() ?? 1;
            bool bold = style.GetIsBold() ?? false;
            bool italic = style.GetIsItalic() ?? false;
            bool wordWrap = style.GetIsWordWrap() ?? false;
            // The strikeout flag passed to the font is set when the style reports either underline
            // or strikeout.
            bool strikeout = (style.GetIsUnderline() ?? false) || (style.GetIsStrikeout() ?? false);
            this.font = FontHelper.CreateFont(familyName, size, bold, italic, wordWrap, strikeout);
            // Missing foreground or background colors become Color.Empty.
            color = style.GetFontColor() ?? Color.Empty;
            backgroundColor = style.GetBackgroundColor() ?? Color.Empty;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Color backgroundColor;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Font font;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Color color;

        /// <summary>
        /// Text returns this object's Value on each read, so the text is never cached in the
        /// fragment.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Aspose.Diagram.Txt txt;

        internal Aspose.Diagram.Txt GetTxt()
        {
            return txt;
        }
    }
}
