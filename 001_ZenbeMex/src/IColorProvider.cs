/// <summary>
/// Returns an IObjectSource through a single GetColor method.
/// </summary>
internal interface IColorProvider
{
    IObjectSource GetColor();
}
