/// <summary>
/// Contract whose Apply takes an iw and returns an iw.
/// </summary>
internal interface IPriceRule
{
    iw Apply(iw result);
}
