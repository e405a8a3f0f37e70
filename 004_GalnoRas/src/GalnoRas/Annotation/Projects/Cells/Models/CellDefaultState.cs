/*
 * Captures a spreadsheet cell's value, its position, its fill and font decoration, and its
 * formatted character runs, so that RestoreCell can later write them back at the same row and
 * column of a worksheet. The constructor reads from an Aspose.Cells Cell, and RestoreCell undoes
 * each step in the same order, turning the stored ints back into their enum and Color types. All
 * state is held in public or internal fields marked for XML serialization.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using Aspose.Cells;
using BackgroundType = Aspose.Cells.BackgroundType;
using Color = System.Drawing.Color;
using FontSetting = Aspose.Cells.FontSetting;
using FontUnderlineType = Aspose.Cells.FontUnderlineType;

namespace GalnoRas.Annotation.Projects.Cells.Models
{
    /// <summary>
    /// Holds cell style for annotated cells
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CellDefaultState
    {
        /// <summary>
        /// Column index, taken from Cell.Column.
        /// </summary>
        [XmlElement]
        public int X;

        /// <summary>
        /// Row index, taken from Cell.Row, and RestoreCell reads Cells[Y, X] with the row first.
        /// </summary>
        [XmlElement]
        public int Y;

        [XmlElement]
        public object Value;
        
        [XmlElement]
        public int ForegroundArgbColor;
        
        /// <summary>
        /// The BackgroundType enum, held as its int value.
        /// </summary>
        [XmlElement]
        public int Pattern;
        
        [XmlElement]
        public bool Strikeout;
        
        /// <summary>
        /// The FontUnderlineType enum, held as its int value.
        /// </summary>
        [XmlElement]
        public int Underline;
        
        /// <summary>
        /// Holds one entry per formatted character run, and stays null when the cell reports no
        /// runs.
        /// </summary>
        [XmlElement]
        internal CharDefaultState[] Characters;
        
        /// <summary>
        /// The font colour as an ARGB int from Color.ToArgb, which RestoreCell turns back into a
        /// Color with Color.FromArgb.
        /// </summary>
        [XmlElement]
        public int FontColor;

        public CellDefaultState(Cell cell)
        {
            Value = cell.Value;
            X = cell.Column;
            Y = cell.Row;
            // Values are copied out of the style one field at a time, so later edits to the cell
            // do not change this snapshot.
            var style = cell.GetStyle();
            ForegroundArgbColor = style.ForegroundArgbColor;
            Pattern = (int)style.Pattern;
            Strikeout = style.Font.IsStrikeout;
            Underline = (int)style.Font.Underline;
            FontColor = style.Font.Color.ToArgb();

            // When GetCharacters returns null, Characters stays null and RestoreCell skips
            // restoring the runs.
            var chars = cell.GetCharacters();
            if (chars != null)
            {
                Characters = new CharDefaultState[chars.Length];
                for (var i = 0; i < Characters.Length; i++)
                {
                    Characters[i] = new CharDefaultState();
                    Characters[i].Start = chars[i].StartIndex;
                    Characters[i].Length = chars[i].Length;
                    Characters[i].FontName = chars[i].Font.Name;
                    Characters[i].IsBold = chars[i].Font.IsBold;
                    Characters[i].IsItalic = chars[i].Font.IsItalic;
                    Characters[i].IsStrikeout = chars[i].Font.IsStrikeout;
                    Characters[i].Underline = (int)chars[i].Font.Underline;
                    Characters[i].FontSize = chars[i].Font.Size;
                    Characters[i].ArgbColor = chars[i].Font.Color.ToArgb();
                }
            }
        }

        /// <summary>
        /// Restores cell to its default state
        /// </summary>
        /// <param name="worksheet">Worksheet</param>
        public void RestoreCell(Worksheet worksheet)
        {
            var cell = worksheet.Cells[Y, X];
            cell.Value = Value;
            // The style is edited as an object and then written back to the cell by the SetStyle
            // call below.
            var style = cell.GetStyle();
            style.ForegroundArgbColor = ForegroundArgbColor;
            style.Pattern = (BackgroundType)Pattern;
            style.Font.IsStrikeout = Strikeout;
            style.Font.Underline = (FontUnderlineType)Underline;
            style.Font.Color = Color.FromArgb(FontColor);
            cell.SetStyle(style);
            // Runs are applied after SetStyle, and each one covers its own Start and Length span
            // of the cell text.
            if (Characters != null)
            {
                for (var i = 0; i < Characters.Length; i++)
                {
                    var charStyle = cell.Characters(Characters[i].Start, Characters[i].Length);
                    charStyle.Font.Name = Characters[i].FontName;
                    charStyle.Font.IsBold = Characters[i].IsBold;
                    charStyle.Font.IsItalic = Characters[i].IsItalic;
                    charStyle.Font.IsStrikeout = Characters[i].IsStrikeout;
                    charStyle.Font.Underline = (FontUnderlineType)Characters[i].Underline;
                    charStyle.Font.Size = Characters[i].FontSize;
                    charStyle.Font.Color = Color.FromArgb(Characters[i].ArgbColor);
                }
            }
        }
    }
}
