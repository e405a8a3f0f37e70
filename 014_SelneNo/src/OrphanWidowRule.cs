/// <summary>
/// Resolver for the Orphans property, enabled by default. ResolveType returns a fixed value at node
/// depth 12 and a NumericValue built from the node's index at depth 13. Any other depth throws the
/// error built by ErrorFactory.azbe.
/// </summary>
internal sealed class OrphanWidowRule : AbstractTypeResolver
{
  public OrphanWidowRule()
  {
  }

  public override string Label() => StringTable.GetString(1522936615);

  public override CssProperty2 Placement() => CssProperty2.Orphans;

  public override bool IsEnabledByDefault() => true;

  public override ValueCodeBase GetDefaultValue() => CssValues.CssValueSet.atze;

  public override ValueCodeBase ResolveType(INodeTree a, StyleResolver b)
  {
    switch (a.GetDepth())
    {
      case 12:
        return CssValues.CssValueSet.atzb;
      case 13:
        return new NumericValue(a.GetIndex(), 1);
      default:
        throw ErrorFactory.azbe(a.GetDepth());
    }
  }
}
