namespace GalnoRas.Viewer.HtmlCss.Css.DataTypes
{
    /// <summary>
    /// Clockwise from TopLeft, the order of the four corners of the CSS border-radius shorthand.
    /// </summary>
    internal enum Corner : byte
    {
        TopLeft,
        TopRight,
        BottomRight,
        BottomLeft
    }
}
