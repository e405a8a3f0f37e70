/// <summary>
/// Passes each visitor through the node and then its children in order; the writer wraps the
/// children between StartElement and EndElement, and the node visitor sees the parent first.
/// </summary>
internal sealed class AcceptingNode : LayoutNode {
	public AcceptingNode(PropertyBag3 properties) : base(properties) {
	}
	public override void Accept(WriterVisitor writer) {
				writer.StartElement(this.GetElementName(), false);
		foreach (LayoutNode child in this.GetChildNodes()) {
			child.Accept(writer);
		}
		writer.EndElement();
	}
	public override void Accept(NodeVisitor4 visitor) {
				visitor.Visit(this);
		foreach (LayoutNode child in this.GetChildNodes()) {
			child.Accept(visitor);
		}
	}
}
