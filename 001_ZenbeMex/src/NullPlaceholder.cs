/// <summary>
/// Adds no state or behavior beyond a parameterless constructor.
/// </summary>
internal sealed class NullPlaceholder : StorageEntry {
    public NullPlaceholder()
    {
    }
}
