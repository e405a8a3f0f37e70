/// <summary>
/// Column sorter whose WrapInList puts the given item into a new one-element list.
/// </summary>
internal sealed class SingleItemExpander : ColumnSorterBase {
    public SingleItemExpander(NodeNavigator navigator, bool flag) : base(navigator, flag) {
    }
    public override System.Collections.Generic.List<ColumnItem> WrapInList(ColumnItem item) {
        return new System.Collections.Generic.List<ColumnItem>(){item};
    }
}
