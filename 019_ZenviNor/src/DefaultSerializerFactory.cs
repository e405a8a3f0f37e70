/// <summary>
/// Returns false for its flag and a new ByteValueProvider per element request.
/// </summary>
internal sealed class DefaultSerializerFactory : TrackedElementBase
{
    protected override bool __n127abcc1e9173f73b8bd4f74() => false;

    internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480()
    {
        return new ByteValueProvider();
    }
}
