namespace GalnoRas.Viewer.HtmlCss.Css.DataTypes.FlexPositions
{
    internal enum ContentPosition : byte
    {
        Center,
        Start,
        End,
        FlexStart,
        FlexEnd,
        Left,
        Right
    }
}
