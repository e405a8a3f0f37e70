/// <summary>
/// A filter that never matches any node. It supplies only its internal and display names from the
/// string table.
/// </summary>
internal sealed class NoOpFilter : FilterBase {
    public NoOpFilter() {
    }

    internal override bool Matches(INode2 node, MatchContext context) {
        return false;
    }

    internal override string GetName() {
        return StringTable2.Lookup(-2076439964);
    }

    protected override string GetDisplayName() {
        return StringTable2.Lookup(-2076439914);
    }
}
