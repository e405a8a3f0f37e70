/// <summary>
/// Scales an IPoint by a BigNumber2 factor, returning an IPoint.
/// </summary>
internal interface IProviderFactory
{
    IPoint Scale(IPoint point, BigNumber2 factor);
}
