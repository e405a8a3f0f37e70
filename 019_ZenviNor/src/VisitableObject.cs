/*
 * Visit hands this object to node.VisitOju only when enabled.
 */
using System;

[Serializable]
internal sealed class VisitableObject : ScaledItem2
{
	internal override void Visit(VisualNode node)
	{
		if (IsEnabled())
		{
			node.VisitOju(this);
		}
	}
}
