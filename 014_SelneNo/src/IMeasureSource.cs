/// <summary>
/// Reports three-dimensional minimum and maximum points and checks overall validity and whether a
/// given scale is valid.
/// </summary>
[Tag]
internal interface IMeasureSource
{
    PointD3 GetMinimum();
    PointD3 GetMaximum();
    bool IsValid();
    bool IsScaleValid(double scale);
}
