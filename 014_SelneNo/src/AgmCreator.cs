/// <summary>
/// Each GetBuilder call creates a new MultileaderStyleSettings and returns it cast to
/// EntityWithChildren.
/// </summary>
[TagAttribute]
internal sealed class AgmCreator : IBuilderProvider {
    public EntityWithChildren GetBuilder() => (EntityWithChildren)new MultileaderStyleSettings();
}
