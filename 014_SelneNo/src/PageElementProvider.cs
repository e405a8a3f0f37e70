/// <summary>
/// Builds scene nodes for an image element from its fill-and-stroke set; both methods return an
/// empty array when that set is null.
/// </summary>
internal sealed class PageElementProvider
{
	protected TextLayoutHost source;
	public PageElementProvider(TextLayoutHost source)
	{
		this.source = source;
	}
	public SceneNode[] GetPageAnnotations(ImageElement element)
	{
		global::System.Collections.Generic.List<SceneNode> nodes = new global::System.Collections.Generic.List<SceneNode>();
		FillStrokeSet fillStroke = element.GetFillStroke();
		if (fillStroke != null)
		{
			if (fillStroke.GetEffect() != null)
			{
				// The effect builds the annotation nodes itself from the element.
				nodes.AddRange(fillStroke.GetEffect().CreateNodes(element));
			}
		}
		return nodes.ToArray();
	}
	public SceneNode[] GetPageShapes(ImageElement element)
	{
		FillStrokeSet fillStroke = element.GetFillStroke();
		global::System.Collections.Generic.List<SceneNode> nodes = new global::System.Collections.Generic.List<SceneNode>();
		if (fillStroke != null)
		{
			// Only a non-null, non-transparent stroke color yields a node. That node is one
			// rectangle over the element's location and size, filled with the color and wrapped in
			// a TaggedNode.
			if (fillStroke.GetStroke() != ArgbColor.Transparent && fillStroke.GetStroke() != null)
			{
				CompositeShape rectangleF = CompositeShape.FromRectangle(new global::System.Drawing.RectangleF(element.GetLocation(), element.GetSize()));
				rectangleF.SetBrush(new SolidFill(fillStroke.GetStroke()));
				TaggedNode node = new TaggedNode();
				node.AddChild(rectangleF);
				nodes.Add(node);
			}
		}
		return nodes.ToArray();
	}
}
