/// <summary>
/// Resolves a node to a NumericValue of its weight, using code 16 for depth 33 and code 17 for
/// depth 34; any other depth throws the error from ErrorFactory.
/// </summary>
internal abstract class TypeFactoryBase : PropertyRule {
    protected TypeFactoryBase() {
    }
    public override ValueCodeBase Resolve(INodeTree a, StyleResolver b) {
        switch (a.GetDepth()) {
        case 33:
            return new NumericValue(a.GetWeight(), 16);
        case 34:
            return new NumericValue(a.GetWeight(), 17);
        default:
            throw ErrorFactory.azbe(a.GetDepth());
        }
    }
}
