/// <summary>
/// ComponentValueBase exposing a CssTokenType through Shape.
/// </summary>
internal interface IShapeProvider : ComponentValueBase
{
    CssTokenType Shape();
}
