/*
 * Represents a spreadsheet cell's content as one formatted text fragment that search and watermark
 * code can read and rewrite. The collection reads the cell once to create its fragment. Later
 * edits go through setCellValue and setCellStyle, so the cell and the fragment stay in step. Text
 * beginning with an equals sign is written as a formula, and formula cells are read back as
 * formula text rather than their computed value. Styles written back are built fresh from the
 * given font and colors.
 */
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Search;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Aspose.Cells;

namespace GalnoRas.Watermark.Contents.Spreadsheet
{
    #region Fragments

    [ComVisible(false)]
    public class SpreadsheetCellFormattedTextFragment : GalnoRas.Watermark.Search.FormattedTextFragment
    {
        #region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Aspose.Cells.Style innerStyle;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string text;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly GalnoRas.Watermark.Watermarks.Font font;

        #endregion

        #region Construction

        /// <summary>
        /// The font is captured once here from the style, with the size narrowed from double to
        /// float, while ForegroundColor and BackgroundColor read the stored style on each access.
        /// </summary>
        internal SpreadsheetCellFormattedTextFragment(string text, Aspose.Cells.Style innerStyle)
        {
            this.text = text;
            this.innerStyle = innerStyle;
            this.font = FontHelper.CreateFont(innerStyle.Font.Name, (float)innerStyle.Font.DoubleSize, innerStyle.Font.IsBold, innerStyle.Font.IsItalic, innerStyle.Font.Underline != FontUnderlineType.None, innerStyle.Font.StrikeType != TextStrikeType.None);
        }

        #endregion

        #region Properties

        public override string Text { get { return text; } }

        public override GalnoRas.Watermark.Watermarks.Font Font { get { return font; } }

        public override GalnoRas.Watermark.Watermarks.Color ForegroundColor { get { return ColorConverter.Convert(innerStyle.Font.Color); } }

        /// <summary>
        /// The background is the style's ForegroundColor, which is the fill color of the solid
        /// pattern that setCellStyle writes.
        /// </summary>
        public override GalnoRas.Watermark.Watermarks.Color BackgroundColor { get { return ColorConverter.Convert(innerStyle.ForegroundColor); } }

        #endregion

        #region Methods

        internal void SetText(string value) { this.text = value; }

        #endregion
    }

    [ComVisible(false)]
    public class SpreadsheetCellFormattedTextFragmentCollection : GalnoRas.Watermark.Search.FormattedTextFragmentCollection
    {
        #region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Aspose.Cells.Cell cell;

        #endregion

        #region Construction

        internal SpreadsheetCellFormattedTextFragmentCollection(Aspose.Cells.Cell cell)
            : base(FormattedTextFragmentCollectionType.SingleFragment)
        {
            this.cell = cell;

            GetItems().Add(new SpreadsheetCellFormattedTextFragment(getCellValue(), cell.GetStyle()));
        }

        #endregion

        #region Methods

        internal override string GetText() { return getCellValue(); }

        /// <summary>
        /// Removing the fragment empties the cell value and resets its style to the collection's
        /// default font and colors.
        /// </summary>
        internal override void OnItemRemoving(GalnoRas.Watermark.Search.FormattedTextFragment fragment)
        {
            cell.Value = String.Empty;
            setCellStyle(CreateDefaultFont(), GetDefaultForegroundColor(), GetDefaultBackgroundColor());
        }

        /// <summary>
        /// Writes the text and style to the cell first, then returns a fragment over the style read
        /// back from the cell, so the fragment reflects what the cell actually stores.
        /// </summary>
        internal override GalnoRas.Watermark.Search.FormattedTextFragment CreateFragment(int index, string text, GalnoRas.Watermark.Watermarks.Font font, GalnoRas.Watermark.Watermarks.Color foregroundColor, GalnoRas.Watermark.Watermarks.Color backgroundColor)
        {
            setCellValue(text);
            setCellStyle(font, foregroundColor, backgroundColor);
            return new SpreadsheetCellFormattedTextFragment(text, cell.GetStyle());
        }

        /// <summary>
        /// With one fragment, its text is updated in place. With none, for example after the
        /// fragment was removed, a new one is built from the cell's current value and style.
        /// </summary>
        internal override void SetText(string text)
        {
            EvaluationLimits.ValidatePartChange();
            setCellValue(text);

            if (GetItems().Count == 1)
                ((SpreadsheetCellFormattedTextFragment)GetItems()[0]).SetText(text);
            else
                GetItems().Add(new SpreadsheetCellFormattedTextFragment(getCellValue(), cell.GetStyle()));
        }

        private string getCellValue()
        {
            // A formula cell yields its formula text, for example "=SUM(A1:A3)", rather than the
            // computed value.
            return cell.IsFormula ? cell.Formula : cell.StringValue;
        }

        private void setCellValue(string text)
        {
            // Null and text without a leading "=" go to Value; "=A1+1" is stored as a formula.
            if (text != null && text.StartsWith("=")) cell.Formula = text;
            else cell.Value = text;
        }

        private void setCellStyle(GalnoRas.Watermark.Watermarks.Font font, GalnoRas.Watermark.Watermarks.Color foregroundColor, GalnoRas.Watermark.Watermarks.Color backgroundColor)
        {
            // A new style replaces the cell's style as a whole, so properties not set below come
            // from the factory's new style and not from the previous cell style.
            var style = new Aspose.Cells.CellsFactory().CreateStyle();
            style.Font.Color = ColorConverter.Convert(foregroundColor);
            style.Font.Name = font.FamilyName;
            style.Font.DoubleSize = font.Size;
            style.Font.IsBold = font.Bold;
            style.Font.IsItalic = font.Italic;
            style.Font.Underline = font.Underline ? Aspose.Cells.FontUnderlineType.Single : Aspose.Cells.FontUnderlineType.None;
            style.Font.StrikeType = font.Strikeout ? Aspose.Cells.TextStrikeType.Single : TextStrikeType.None;
            // An empty background color clears the fill pattern; any other color sets a solid fill
            // in that color.
            if (!backgroundColor.IsEmpty)
            {
                style.Pattern = BackgroundType.Solid;
                style.ForegroundColor = ColorConverter.Convert(backgroundColor);
            }
            else
                style.Pattern = BackgroundType.None;

            cell.SetStyle(style);
        }

        #endregion
    }

#endregion
}
