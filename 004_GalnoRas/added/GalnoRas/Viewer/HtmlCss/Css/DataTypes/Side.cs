namespace GalnoRas.Viewer.HtmlCss.Css.DataTypes
{
    /// <summary>
    /// Clockwise from Top, the order of the four-value CSS box shorthands such as margin.
    /// </summary>
    internal enum Side : byte
    {
        Top,
        Right,
        Bottom,
        Left
    }
}
