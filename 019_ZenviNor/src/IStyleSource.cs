/// <summary>
/// Returns the ILabeled2 style from its single GetStyle method.
/// </summary>
internal interface IStyleSource
{
    ILabeled2 GetStyle();
}
