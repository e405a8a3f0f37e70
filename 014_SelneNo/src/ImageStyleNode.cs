/// <summary>
/// A CSS property definition with a fixed title, the top-right border radius as its corner kind, no
/// container role and one zero value as required children.
/// </summary>
internal sealed class ImageStyleNode : CssProperty {
    public ImageStyleNode() {
    }
    public override string GetTitle() {
        return StringTable.GetString(1522947907);
    }
    public override CssProperty2 GetCornerKind() {
        return CssProperty2.BorderTopRightRadius;
    }
    public override bool IsContainer() {
        return false;
    }
    public override ValueCodeBase GetRequiredChildren() {
        return new ValueList(new ValueCodeBase[]{CssValues.CssValueSet.Zero});
    }
    public override ValueCodeBase CollectSiblings(INodeTree node, StyleResolver resolver) {
        ValueList values = new ValueList();
        // Follows the first-child chain, adding one base result per node until a node has no first
        // child.
        for (; node != null; node = node.GetFirstChild()) {
            values.Add(base.CollectSiblings(node, resolver));
        }
        return values;
    }
}
