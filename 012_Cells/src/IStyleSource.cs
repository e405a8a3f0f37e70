/// <summary>
/// Contract that returns a gah through its single GetStyle method.
/// </summary>
internal interface IStyleSource
{
    gah GetStyle();
}
