/// <summary>
/// Resolves a node to a value. Depth 12 gives Initial. Depth 35 looks the node's label up in the
/// subclass table and throws CreateName's exception for an unknown label. Any other depth goes to
/// the base class.
/// </summary>
internal abstract class ValueResolver
: PropertyDescriptorBase
{
  public abstract NamedDictionary<ValueCodeBase> GetLookupTable();
  protected ValueResolver()
  {
  }
  public override ValueCodeBase Resolve(INodeTree node, StyleResolver resolver)
  {
    switch (node.GetDepth())
    {
      case 12:
        return CssValues.CssValueSet.Initial;
      case 35:
        ValueCodeBase value = this.GetLookupTable().Get(node.GetLabel());
        if (value == null)
        {
          throw this.CreateName(node.GetLabel());
        }
        return value;
      default:
        return base.Resolve(node, resolver);
    }
  }
}
