/// <summary>
/// Treats the node as matching when the second operand verifies on the document itself and the
/// first operand verifies on any ancestor, walking upward only through element-kind parents.
/// GetLocation joins both operand locations around a separator string.
/// </summary>
internal sealed class ChainedNode : CompositeNode2
{
	public override string GetLocation()
	{
		return GetFirstOperand().GetLocation() + ResourceStrings2.GetString(-923334665) + GetSecondOperand().GetLocation();
	}

	public override bool Verify(IDrawingDocument document, string context)
	{
		if (!GetSecondOperand().Verify(document, context))
		{
			return false;
		}
		IResourceDescriptor descriptor = GetFirstOperand();
		// The walk stops at the first non-element ancestor, so anything above a non-element node
		// is never tested.
		for (IDocumentNode2 node = document.GetParent(); node != null && node.GetStyle() == NodeKind.Element; node = node.GetParent())
		{
			if (descriptor.Verify((IDrawingDocument)node, null))
			{
				return true;
			}
		}
		return false;
	}
}
