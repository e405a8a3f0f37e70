/*
 * Serializes a render node tree depth first. RenderTree opens a root element, writes the whole
 * tree, completes the accessor, and then ends the document, in that order.
 */
using Aspose.Rendering;

internal sealed class NodeTreeWalker
{
	private StreamBackedSource2 source;
	public NodeTreeWalker(StreamBackedSource2 source)
	{
		this.source = source;
	}
	public void RenderTree(Aspose.Rendering.GarmenixNode node)
	{
		this.source.GetCache().WriteStartElement(StringTable.DecodeString(2109716872));
		this.RenderNode(node);
		this.source.GetAccessor().Complete();
		this.source.GetCache().WriteEndDocument();
	}
	public void RenderNode(Aspose.Rendering.GarmenixNode node)
	{
		NodeSerializer serializer = this.source.FindItem(node);
		serializer.WriteNode(node, this.source);
		Aspose.Rendering.GarmenixCompositeNode compositeNode = (node as Aspose.Rendering.GarmenixCompositeNode);
		if (compositeNode != null)
		{
			this.RenderChildren(compositeNode);
		}
		// The end element is written only after all the children, so the children's output comes
		// before their parent's end element.
		this.source.GetCache().WriteEndElement();
	}
	private void RenderChildren(Aspose.Rendering.GarmenixCompositeNode compositeNode)
	{
		for (int i = 0; i < compositeNode.GetChildCount(); i++)
		{
			this.RenderNode(compositeNode[i]);
		}
	}
}
