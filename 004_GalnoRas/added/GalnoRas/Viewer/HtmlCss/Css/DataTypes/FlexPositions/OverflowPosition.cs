namespace GalnoRas.Viewer.HtmlCss.Css.DataTypes.FlexPositions
{
    internal enum OverflowPosition : byte
    {
        None,
        Safe,
        Unsafe
    }
}
