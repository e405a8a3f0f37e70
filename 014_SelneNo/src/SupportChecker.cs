/// <summary>
/// Ignores the name argument and answers only from whether the store has a qualified name.
/// </summary>
internal sealed class SupportChecker : NamespacedNameBase
{
    public override bool __n0f2baddbce88d6ea26cd440a(IDocumentStore store, string name)
    {
        return HasQualifiedName(store);
    }
}
