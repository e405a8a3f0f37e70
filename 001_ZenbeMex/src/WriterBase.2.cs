/// <summary>
/// Abstract contract of four visits: a binary writer, a node, a leaf and a ranged output.
/// </summary>
internal abstract class WriterBase {
	public abstract void Visit(IBinaryWriter writer);

	public abstract void VisitNode(Output output);

	public abstract void VisitLeaf(Output output);

	public abstract void VisitRange(int start, int end, Output output);
}
