/*
 * Serializable formatting record for a run of characters, with each public field written as an XML
 * element. It holds a start and length span plus font name, bold, italic and strikeout flags, an
 * integer underline, a size and a color.
 */
using System;

namespace GalnoRas.Annotation.Projects.Cells.Models
{
    using System.Xml.Serialization;

    [Serializable]
    public class CharDefaultState
    {
        [XmlElement] public int Start;
        [XmlElement] public int Length;
        [XmlElement] public string FontName;
        [XmlElement] public bool IsBold;
        [XmlElement] public bool IsItalic;
        [XmlElement] public bool IsStrikeout;
        [XmlElement] public int Underline;
        [XmlElement] public int FontSize;
        [XmlElement] public int ArgbColor;

    }
}
