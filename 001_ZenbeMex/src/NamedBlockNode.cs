/// <summary>
/// Tree node that writes a start entry with its name, flag and properties, then each child in
/// order, then an end entry, so the output nests like the tree. Visitors see this node before its
/// children.
/// </summary>
internal sealed class NamedBlockNode : LayoutNode {
	private readonly string name;
	private readonly bool flag;
	public NamedBlockNode(string name, bool flag, PropertyBag3 properties) : base(properties) {
		this.name = name;
		this.flag = flag;
	}
	public override void AcceptWriter(WriterVisitor writer) {
		writer.WriteStart(name, flag, GetProperties());
		foreach (LayoutNode child in GetChildNodes()) {
			child.AcceptWriter(writer);
		}
		writer.WriteEnd();
	}
	public override void AcceptVisitor(NodeVisitor4 visitor) {
		visitor.Visit(this);
		foreach (LayoutNode child in GetChildNodes()) {
			child.AcceptVisitor(visitor);
		}
	}
}
