/// <summary>
/// Specializes ResolverBase for SpacingSettings, passing the item collection and loader to its
/// constructor unchanged.
/// </summary>
internal sealed class ElementCollection3 : ResolverBase<SpacingSettings>
{
    public ElementCollection3(NamedItemCollection items, DocumentLoader loader) : base(items, loader)
    {
    }
}
