using System;

namespace Aspose.Drawing
{
    /// <summary>
    /// Style flags of a font (metafile font records carry these values).
    /// </summary>
    [Flags]
    public enum FontStyle
    {
        Regular = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4,
        Strikeout = 8,
    }
}
