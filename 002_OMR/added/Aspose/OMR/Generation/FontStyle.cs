using System;

namespace Aspose.OMR.Generation
{
    /// <summary>
    /// Text style flags; Bold to Strikeout keep the System.Drawing.FontStyle values (FontStyleExtensions
    /// casts them through), zero means unset and Regular stands apart.
    /// </summary>
    [Flags]
    public enum FontStyle
    {
        Bold = 1,
        Italic = 2,
        Underline = 4,
        Strikeout = 8,
        Regular = 16
    }
}
