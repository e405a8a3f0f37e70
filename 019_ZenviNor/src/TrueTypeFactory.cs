/// <summary>
/// Its element factory returns a new CharCodeSerializer on every call.
/// </summary>
internal sealed class TrueTypeFactory : NormalGeneratingNode
{
    internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480()
    {
        return new CharCodeSerializer();
    }
}
