/// <summary>
/// Gets and sets a PathData value used as the secondary color.
/// </summary>
internal interface IHasSecondaryColor
{
    PathData GetSecondaryColor();

    void SetSecondaryColor(PathData value);
}
