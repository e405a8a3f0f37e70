/*
 * Snapshots the character-format cells of an Aspose.Diagram Char into public XML-serializable
 * fields and rebuilds an equivalent Char from them. The constructor reads each cell's Value,
 * storing enum-typed cells as their integer value and copying strings and doubles unchanged.
 * GetChar creates a fresh Char and writes every field back, casting the integers to the matching
 * enum type. Both methods list the same twenty-eight properties, so a property added to one must
 * be added to the other or it is lost on the round trip.
 */
using Aspose.Diagram;
using System;
using System.Xml.Serialization;

namespace GalnoRas.Annotation.Projects.Diagram.Models
{
    [Serializable()]
    public class CharState
    {
        /// <summary>
        /// Reads every value at once, so later edits to the source Char do not change the snapshot;
        /// Del and IX are read from the Char itself rather than through a Value wrapper.
        /// </summary>
        public CharState(Aspose.Diagram.Char diagramChar)
        {

            AsianFont = diagramChar.AsianFont.Value;
            AsianFontName = diagramChar.AsianFontName.Value;
            // Enum cells are kept as their underlying integer, e.g. a CaseValue whose integer is 1
            // is stored as 1 and cast back to that same member in GetChar.
            Case = (int)diagramChar.Case.Value;
            Color = diagramChar.Color.Value;
            ColorTrans = diagramChar.ColorTrans.Value;
            ComplexScriptFont = diagramChar.ComplexScriptFont.Value;
            ComplexScriptFontName = diagramChar.ComplexScriptFontName.Value;
            ComplexScriptSize = diagramChar.ComplexScriptSize.Value;
            DblUnderline = (int)diagramChar.DblUnderline.Value;
            Del = (int)diagramChar.Del;
            DoubleStrikethrough = (int)diagramChar.DoubleStrikethrough.Value;
            Font = diagramChar.Font.Value;
            FontName = diagramChar.FontName.Value;
            FontScale = diagramChar.FontScale.Value;
            Highlight = (int)diagramChar.Highlight.Value;
            IX = diagramChar.IX;
            LangID = diagramChar.LangID.Value;
            Letterspace = diagramChar.Letterspace.Value;
            Locale = diagramChar.Locale.Value;
            LocalizeFont = (int)diagramChar.LocalizeFont.Value;
            Overline = (int)diagramChar.Overline.Value;
            Perpendicular = diagramChar.Perpendicular.Value;
            Pos = (int)diagramChar.Pos.Value;
            RTLText = (int)diagramChar.RTLText.Value;
            Size = diagramChar.Size.Value;
            Strikethru = (int)diagramChar.Strikethru.Value;
            Style = (int)diagramChar.Style.Value;
            UseVertical = (int)diagramChar.UseVertical.Value;
        }

        /// <summary>
        /// Builds a new Char on each call; the integers are cast back to CaseValue, BOOL,
        /// LocalizeFontValue, PosValue and StyleValue, and because C# enum casts do not validate, a
        /// stored integer outside those enums still reaches the Char unchanged.
        /// </summary>
        public Aspose.Diagram.Char GetChar()
        {
            Aspose.Diagram.Char diagramChar = new Aspose.Diagram.Char();

            diagramChar.AsianFont.Value = AsianFont;
            diagramChar.AsianFontName.Value = AsianFontName;
            diagramChar.Case.Value = (CaseValue)Case;
            diagramChar.Color.Value = Color;
            diagramChar.ColorTrans.Value = ColorTrans;
            diagramChar.ComplexScriptFont.Value = ComplexScriptFont;
            diagramChar.ComplexScriptFontName.Value = ComplexScriptFontName;
            diagramChar.ComplexScriptSize.Value = ComplexScriptSize;
            diagramChar.DblUnderline.Value = (BOOL)DblUnderline;
            // Del is assigned directly, mirroring how the constructor read it without a Value
            // wrapper.
            diagramChar.Del = (BOOL)Del;
            diagramChar.DoubleStrikethrough.Value = (BOOL)DoubleStrikethrough;
            diagramChar.Font.Value = Font;
            diagramChar.FontName.Value = FontName;
            diagramChar.FontScale.Value = FontScale;
            diagramChar.Highlight.Value = (BOOL)Highlight;
            diagramChar.IX = IX;
            diagramChar.LangID.Value = LangID;
            diagramChar.Letterspace.Value = Letterspace;
            diagramChar.Locale.Value = Locale;
            diagramChar.LocalizeFont.Value = (LocalizeFontValue)LocalizeFont;
            diagramChar.Overline.Value = (BOOL)Overline;
            diagramChar.Perpendicular.Value = Perpendicular;
            diagramChar.Pos.Value = (PosValue)Pos;
            diagramChar.RTLText.Value = (BOOL)RTLText;
            diagramChar.Size.Value = Size;
            diagramChar.Strikethru.Value = (BOOL)Strikethru;
            diagramChar.Style.Value = (StyleValue)Style;
            diagramChar.UseVertical.Value = (BOOL)UseVertical;

            return diagramChar;
        }

        //diagramChar
        [XmlElement]
        public int AsianFont;
        [XmlElement]
        public string AsianFontName;
        [XmlElement]
        public int Case;
        [XmlElement]
        public string Color;
        [XmlElement]
        public double ColorTrans;
        [XmlElement]
        public int ComplexScriptFont;
        [XmlElement]
        public string ComplexScriptFontName;
        [XmlElement]
        public double ComplexScriptSize;
        [XmlElement]
        public int DblUnderline;
        [XmlElement]
        public int Del;
        [XmlElement]
        public int DoubleStrikethrough;
        [XmlElement]
        public int Font;
        [XmlElement]
        public string FontName;
        [XmlElement]
        public double FontScale;
        [XmlElement]
        public int Highlight;
        /// <summary>
        /// IX is copied as is in both directions, without a Value wrapper.
        /// </summary>
        [XmlElement]
        public int IX;
        [XmlElement]
        public int LangID;
        [XmlElement]
        public double Letterspace;
        [XmlElement]
        public string Locale;
        [XmlElement]
        public int LocalizeFont;
        [XmlElement]
        public int Overline;
        /// <summary>
        /// Perpendicular is kept as a string because the constructor copies the cell's Value
        /// unchanged.
        /// </summary>
        [XmlElement]
        public string Perpendicular;
        [XmlElement]
        public int Pos;
        [XmlElement]
        public int RTLText;
        [XmlElement]
        public double Size;
        [XmlElement]
        public int Strikethru;
        [XmlElement]
        public int Style;
        [XmlElement]
        public int UseVertical;
    }
}
