/// <summary>
/// Returns a float scale, which IPairSource pairs with an IFloatSource.
/// </summary>
internal interface IScaleSource
{
    float Scale();
}
