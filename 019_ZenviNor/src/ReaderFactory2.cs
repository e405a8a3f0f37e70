/// <summary>
/// Factory whose CreateElement returns a new MarkerProvider on each call.
/// </summary>
internal sealed class ReaderFactory2 : ValueApplierBase
{
    internal override StyledElement CreateElement()
    {
        return new MarkerProvider();
    }
}
