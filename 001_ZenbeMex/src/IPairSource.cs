/// <summary>
/// Pairs an IFloatSource with an IScaleSource.
/// </summary>
internal interface IPairSource
{
    IFloatSource First();

    IScaleSource Second();
}
