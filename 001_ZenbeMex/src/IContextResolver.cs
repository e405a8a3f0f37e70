/// <summary>
/// Resolves a LayoutContext7 to a LayoutNode2.
/// </summary>
internal interface IContextResolver
{
    LayoutNode2 Resolve(LayoutContext7 context);
}
