/// <summary>
/// Factory handler that creates a new ByteTagSource on each call.
/// </summary>
internal sealed class CmwFactory : ValueHandlerBase {
    internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480() {
        return new ByteTagSource();
    }
}
