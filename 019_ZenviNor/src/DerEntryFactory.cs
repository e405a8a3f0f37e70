/// <summary>
/// Gives the base handler a new MarkerRecord each time it asks for an element.
/// </summary>
internal sealed class DerEntryFactory : ValueHandlerBase {
    internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480() {
        return new MarkerRecord();
    }
}
