/*
 * Enums for the fixed-page DTO layer. Each is marked Serializable and XmlType for XmlSerializer,
 * which writes enum members by name. Renaming a member therefore changes the text it reads and
 * writes, while the numbers matter only in code. DashCap and LineCap list the same members but
 * stay distinct types that need an explicit cast between them. Every enum here has a member with
 * value 0, so a default field always holds a named value.
 */
namespace ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum ClrIntMode
    {
        ScRgbLinearInterpolation = 0,
        SRgbLinearInterpolation = 1
    }

    [System.Serializable]
    [System.Xml.Serialization.XmlType]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum DashCap
    {
        Flat = 0,
        Round = 1,
        Square = 2,
        Triangle = 3
    }

    [System.Serializable]
    [System.Xml.Serialization.XmlType]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum EdgeMode
    {
        /// <summary>
        /// Aliased is the only member, so XmlSerializer accepts no other text for this enum.
        /// </summary>
        Aliased = 0
    }

    [System.Serializable]
    [System.Xml.Serialization.XmlType]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum FillRule
    {
        EvenOdd = 0,
        NonZero = 1
    }

    [System.Serializable]
    [System.Xml.Serialization.XmlType]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum LineCap
    {
        Flat = 0,
        Round = 1,
        Square = 2,
        Triangle = 3
    }

    [System.Serializable]
    [System.Xml.Serialization.XmlType]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum LineJoin
    {
        Miter = 0,
        Bevel = 1,
        Round = 2
    }

    [System.Serializable]
    [System.Xml.Serialization.XmlType]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum MappingMode
    {
        /// <summary>
        /// The single member means any other text fails to map when read back.
        /// </summary>
        Absolute = 0
    }

    [System.Serializable]
    [System.Xml.Serialization.XmlType]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum SpreadMethod
    {
        Pad = 0,
        Reflect = 1,
        Repeat = 2
    }

    [System.Serializable]
    [System.Xml.Serialization.XmlType]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum StyleSimulations
    {
        None = 0,
        ItalicSimulation = 1,
        BoldSimulation = 2,
        /// <summary>
        /// BoldItalicSimulation is 3, which equals ItalicSimulation | BoldSimulation numerically.
        /// The enum has no Flags attribute, so each value is serialized as one plain name.
        /// </summary>
        BoldItalicSimulation = 3
    }

    [System.Serializable]
    [System.Xml.Serialization.XmlType]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum SweepDirection
    {
        Clockwise = 0,
        Counterclockwise = 1
    }

    [System.Serializable]
    [System.Xml.Serialization.XmlType]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum TileMode
    {
        None = 0,
        Tile = 1,
        FlipX = 2,
        FlipY = 3,
        FlipXY = 4
    }

    [System.Serializable]
    [System.Xml.Serialization.XmlType]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum ViewUnits
    {
        Absolute = 0
    }
}
