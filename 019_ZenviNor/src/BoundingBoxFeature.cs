/// <summary>
/// Holds at most one bounding-box node and uses it two ways. When serialized, it writes the node
/// followed by the marker byte 160. When visited, it fits the node's quad to the document body and
/// adds that rectangle as a path outline. The node is captured from WriteValue or set directly, and
/// until then both Accept and WriteMarker work with a null node.
/// </summary>
internal sealed class BoundingBoxFeature : RecordBase4
{
	private ElementHolder2 boundsNode;

	public override void Accept(IDocumentState state)
	{
		// No node captured or set yet means nothing is drawn.
		if (boundsNode != null)
		{
			FloatRect rect = RecordBase4.FitRectangle(RecordBase4.GetFloatQuad(boundsNode), state.GetBody());
			((IPathBuilder)state.GetBody()).AddPathOutline(rect, false);
		}
	}

	public override string GetName()
	{
		// Uses the same code, 160, that WriteMarker emits, so the two must change together.
		return RecordBase4.ToHexString(160);
	}

	public override void WriteMarker(ExtendedBinaryWriter writer)
	{
		// The operand is written first and the marker byte after it.
		RecordBase4.WriteObject(boundsNode, writer);
		writer.WriteByte(160);
	}

	protected internal override void WriteValue(ElementHolder2 node)
	{
		// Nodes with any other payload are ignored; a later matching node replaces an earlier one.
		if (node.GetPayload() == PrintCommand.BoundingBox)
		{
			boundsNode = node;
		}
	}

	public ElementHolder2 GetBoundsNode()
	{
		return boundsNode;
	}

	public void SetBoundsNode(ElementHolder2 value)
	{
		boundsNode = value;
	}
}
