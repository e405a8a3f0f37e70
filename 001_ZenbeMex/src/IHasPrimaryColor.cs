/// <summary>
/// Gets and sets a TransformMatrix value used as the primary color.
/// </summary>
internal interface IHasPrimaryColor
{
    TransformMatrix GetPrimaryColor();

    void SetPrimaryColor(TransformMatrix value);
}
