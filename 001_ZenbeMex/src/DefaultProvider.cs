/// <summary>
/// Factory whose CreateDefault returns a new CompositeNode6 with NodeFlags.None on every call.
/// </summary>
internal sealed class DefaultProvider : FieldResult
{
    public CompositeNode4 CreateDefault()
        => new CompositeNode6(NodeFlags.None);
}
