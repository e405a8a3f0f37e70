/// <summary>
/// Returns a TransformMatrix and a PathData as the first and second colors.
/// </summary>
internal interface IColorPair
{
    TransformMatrix GetFirstColor();

    PathData GetSecondColor();
}
