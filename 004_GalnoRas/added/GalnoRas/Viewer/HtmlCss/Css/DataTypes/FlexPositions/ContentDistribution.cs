namespace GalnoRas.Viewer.HtmlCss.Css.DataTypes.FlexPositions
{
    internal enum ContentDistribution : byte
    {
        SpaceBetween,
        SpaceAround,
        SpaceEvenly,
        Stretch
    }
}
