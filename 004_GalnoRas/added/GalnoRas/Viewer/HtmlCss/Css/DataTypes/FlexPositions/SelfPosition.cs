namespace GalnoRas.Viewer.HtmlCss.Css.DataTypes.FlexPositions
{
    internal enum SelfPosition : byte
    {
        Center,
        Start,
        End,
        SelfStart,
        SelfEnd,
        FlexStart,
        FlexEnd
    }
}
