/*
 * Renders drawing shapes and positioned elements into an HTML page writer. When a target is set,
 * each dispatch builds a fresh ResourceCollector from it, and named-index nodes later look up
 * their layout CSS there. A shape first goes through Rasterize. Then, when the host condition
 * holds, it is drawn into an in-memory vector stream, and either the resolved shape or that stream
 * goes to the session's document renderer.
 */
using System.Drawing;
using System.IO;

internal sealed class ContentRenderer : ContextHandlerBase
{
	private ResourceCollector resourceCollector;

	private puk target;

	private readonly HtmlPageWriter4 pageWriter;

	private ContentRenderer(HtmlPageWriter4 writer)
		: base(writer, new psk(writer))
	{
		pageWriter = writer;
	}

	/// <summary>
	/// Without a target the previous collector is kept. If none was ever built,
	/// Visit(NamedIndexNode) does nothing.
	/// </summary>
	protected override void OnDispatching()
	{
		if (target != null)
		{
			resourceCollector = new ResourceCollector();
			target.__n4147f3fc868007add1018fed(resourceCollector);
		}
	}

	public override void Visit(NamedIndexNode node)
	{
		if (resourceCollector != null)
		{
			pageWriter.SetLayoutCss(resourceCollector.GetEntry(node.GetIndex()));
		}
	}

	public override void Handle(DrawingShape shape)
	{
		shape = Rasterize(shape);
		if (GetContext().Host().bqoj().vfw())
		{
			// Location and size are read before Resolve, because Resolve can replace the shape or
			// return null.
			PointF point = shape.Location();
			SizeF size = shape.Size();
			MemoryStream memoryStream = new MemoryStream();
			VectorRenderer vectorRenderer = pageWriter.CreateStreamWriter(memoryStream);
			SizeDescriptor sizeDescriptor = new SizeDescriptor(shape.Size().Width, shape.Size().Height);
			CloneableNode node = new CloneableNode();
			// Each Begin and Handle call is closed by Finish or HandleEnd in reverse order, so the
			// descriptor wraps the node.
			vectorRenderer.Begin();
			vectorRenderer.Handle(sizeDescriptor);
			vectorRenderer.Handle(node);
			shape = shape.Resolve(vectorRenderer, GetResourceLoader(), anad.azkc());
			vectorRenderer.HandleEnd(node);
			vectorRenderer.HandleEnd(sizeDescriptor);
			vectorRenderer.Finish();
			HtmlDocumentRenderer documentRenderer = (HtmlDocumentRenderer)(object)GetSession().buna();
			if (shape != null)
			{
				documentRenderer.Visit(shape);
				return;
			}
			// A null result means the vector stream holds the output. Rewinding to 0 lets the
			// block write read it from the start.
			memoryStream.Position = 0L;
			documentRenderer.WriteStreamBlock(memoryStream, point, size, true);
			return;
		}
		base.Handle(shape);
	}

	public override void Visit(PositionedLayoutElement element)
	{
		GetSession().buna().Visit(element);
	}

	public override void Visit(PositionedItem item)
	{
		GetSession().buna().Visit(item);
	}

	public puk GetTarget()
	{
		return target;
	}

	public void SetTarget(puk value)
	{
		target = value;
	}

	private static DrawingShape Rasterize(DrawingShape shape)
	{
		CloneableNode node = shape.bqpp() as CloneableNode;
		// A TransformMatrix format is cleared on the node returned by the next call, and later
		// steps use that node.
		if (node != null && node.Format() is TransformMatrix)
		{
			node = (CloneableNode)node.__n6f373729ca69b0566320ac41();
			node.SetFormat(null);
		}
		// The shape is returned unchanged unless all of these hold: it is hidden, it is a
		// metafile, it has a node, and that node has nested content.
		if (shape.IsVisible() || shape.GetKind() != ImageKind.Metafile || node == null || !EmptyChecks.HasNestedContent(node))
		{
			return shape;
		}
		RectangleF rect = BoundsCalculator.GetBounds(node.Target());
		byte[] pixel = azn.yps(node, rect, 512f);
		return new DrawingShape(rect.Location, rect.Size, pixel);
	}
}
