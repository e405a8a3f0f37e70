/*
 * Turns a layout block's owner context into rendering nodes. One method takes nodes from the
 * context's third slot, and the other builds a filled rectangle from the context's second slot.
 */
using System.Collections.Generic;
using System.Drawing;

using Aspose.Rendering;

/// <summary>
/// Creates rendering nodes for layout blocks.
/// </summary>
internal sealed class NodeBuilder
{
	/// <summary>
	/// Layout builder
	/// </summary>
	protected PageLayoutBuilder document;

	/// <summary>
	/// Creates the builder
	/// </summary>
	public NodeBuilder(PageLayoutBuilder document)
	{
		this.document = document;
	}

	/// <summary>
	/// Creates shapes
	/// </summary>
	public GarmenixNode[] CollectNodes(LayoutBlock block)
	{
		List<GarmenixNode> nodes = new List<GarmenixNode>();
		TripleSlot owner = block.GetOwnerContext();
		// With no owner or no third slot the result is an empty array.
		if (owner != null && owner.GetThird() != null)
		{
			nodes.AddRange(owner.GetThird().CreateNodes((LayoutElement)block));
		}

		return nodes.ToArray();
	}

	/// <summary>
	/// Creates color shapes
	/// </summary>
	public GarmenixNode[] CollectFillNodes(LayoutBlock block)
	{
		TripleSlot owner = block.GetOwnerContext();
		List<GarmenixNode> nodes = new List<GarmenixNode>();
		// The color must be set and not Empty. The rectangle covers the block's location and size
		// and is wrapped in its own group.
		if (owner != null && owner.GetSecond() != RgbColor.Empty && owner.GetSecond() != null)
		{
			GarmenixPath path = GarmenixPath.CreateRectangle(new RectangleF(((LayoutElement)block).GetLocation(), ((LayoutElement)block).GetSize()));
			path.SetBrush(new SolidFillBrush(owner.GetSecond()));

			GarmenixGroup group = new GarmenixGroup();
			((GarmenixCompositeNode)group).AddNode(path);
			nodes.Add(group);
		}

		return nodes.ToArray();
	}
}
