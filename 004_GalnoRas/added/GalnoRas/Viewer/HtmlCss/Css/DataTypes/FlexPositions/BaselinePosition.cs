namespace GalnoRas.Viewer.HtmlCss.Css.DataTypes.FlexPositions
{
    internal enum BaselinePosition : byte
    {
        Baseline,
        FirstBaseline,
        LastBaseline
    }
}
