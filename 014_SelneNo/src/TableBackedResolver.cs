/// <summary>
/// For nodes of depth 35, looks up the label in the registry a subclass supplies and throws the
/// exception from CreateName when the label is absent. Depth 12 yields atzb, and any other depth
/// goes to the base resolver.
/// </summary>
internal abstract class TableBackedResolver : TypeFactoryBase {

    protected TableBackedResolver(
        )
        : base() {
    }

    public override ValueCodeBase Resolve(INodeTree node, StyleResolver resolver) {
        switch (node.GetDepth()) {
        case 35:
            {
                ValueCodeBase posable = GetRegistry().Get(node.GetLabel());
                if (posable == null) {
                    throw CreateName(node.GetLabel());
                }
                return posable;
            }
        case 12:
            return CssValues.CssValueSet.atzb;
        }
        return base.Resolve(node, resolver);
    }

    public abstract NamedDictionary<ValueCodeBase> GetRegistry();
}
