/*
 * Combines two child nodes: GetName joins their names around a separator, and the check passes
 * only when the second child passes and the first child then accepts the first imds-kind node.
 */
using System.Runtime.CompilerServices;

internal sealed class SeparatedPair : CompositeNode2
{
	[SpecialName]
	public override int GetKindId()
	{
		return 12;
	}

	[SpecialName]
	public override string GetName()
	{
		return GetFirstNode().GetName() + StringDecoder.DecodeString(312676387) + GetSecondNode().GetName();
	}

	public override bool __n0f2baddbce88d6ea26cd440a(IDocumentStore store, string name)
	{
		if (!GetSecondNode().__n0f2baddbce88d6ea26cd440a(store, name))
		{
			return false;
		}
		for (BaseNode node = store.__n26a09812417bd81cddb07d70(); node != null; node = node.__n26a09812417bd81cddb07d70())
		{
			if (node.__na97ec2dca934781ca0a53e05() == NodeKind.imds)
			{
				// Only the first imds node is tried, and null is passed instead of the caller's
				// name.
				return GetFirstNode().__n0f2baddbce88d6ea26cd440a((IDocumentStore)(object)node, null);
			}
		}
		return false;
	}
}
