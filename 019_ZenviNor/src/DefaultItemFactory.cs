/// <summary>
/// Factory override that returns a new ZeroByteProvider on each call.
/// </summary>
internal sealed class DefaultItemFactory : ValueApplierBase
{
    internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480()
    {
        return new ZeroByteProvider();
    }
}
