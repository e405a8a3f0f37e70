/*
 * Holds a fixed snapshot of one styled text run from a shape. The text, font, foreground color and
 * background color are all captured in the constructor from the library's FontSetting and a
 * background color. The native FontSetting is also kept and returned to internal callers through
 * GetFontSetting, so they can work on the underlying run.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

using Aspose.Cells;

using Color = GalnoRas.Watermark.Watermarks.Color;
using DrawingColor = System.Drawing.Color;
using Font = GalnoRas.Watermark.Watermarks.Font;

namespace GalnoRas.Watermark.Contents.Spreadsheet
{
    [ComVisible(false)]
    public class SpreadsheetShapeFormattedTextFragment : FormattedTextFragment
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string _text;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Font _font;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Color _foregroundColor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Color _backgroundColor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FontSetting _fontSetting;

        internal SpreadsheetShapeFormattedTextFragment(string text, FontSetting fontSettingArg, DrawingColor backgroundColorArg)
        {
            _text = text;
            SetFontSetting(fontSettingArg);

            // The background color is converted once here and does not follow later changes.
            _backgroundColor = ColorConverter.ToColor(backgroundColorArg);

            // The font size is narrowed from double to float. Underline and strikethrough are set
            // for any underline or strike type other than None.
            _font = FontHelper.CreateFont(fontSettingArg.Font.Name, (float)fontSettingArg.Font.DoubleSize,
                                                fontSettingArg.Font.IsBold, fontSettingArg.Font.IsItalic,
                                                fontSettingArg.Font.Underline != FontUnderlineType.None, fontSettingArg.Font.StrikeType != TextStrikeType.None);

            // The font color is used only when the text fill is solid. Any other fill type gives
            // Color.Empty.
            if (fontSettingArg.TextOptions.Fill.FillType == Aspose.Cells.Drawing.FillType.Solid)
            {
                _foregroundColor = ColorConverter.ToColor(fontSettingArg.Font.Color);
            }
            else
            {
                _foregroundColor = Color.Empty;
            }
        }

        public override string Text
        {
            get { return _text; }
        }

        public override Font Font
        {
            get { return _font; }
        }

        public override Color ForegroundColor
        {
            get { return _foregroundColor; }
        }

        public override Color BackgroundColor
        {
            get { return _backgroundColor; }
        }

        /// <summary>
        /// Returns the native setting this fragment was built from, for internal callers that work
        /// on the run itself.
        /// </summary>
        internal FontSetting GetFontSetting()
        {
            return _fontSetting;
        }

        private void SetFontSetting(FontSetting fontSetting)
        {
            _fontSetting = fontSetting;
        }
    }
}
