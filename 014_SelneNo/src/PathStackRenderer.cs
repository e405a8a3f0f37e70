using System.Collections.Generic;
using Aspose.Rendering;

/// <summary>
/// Renderer that keeps a stack of fill states while paths are drawn.
/// </summary>
internal sealed class PathStackRenderer : MetafileRenderer
{
	/// <summary>
	/// Stack of Fill.
	/// </summary>
	private readonly Stack<VectorFillState> m_FillStack;

	/// <summary>
	/// Initializes a new instance of the <see cref="PathStackRenderer"/> class.
	/// </summary>
	public PathStackRenderer(PsdImage2 image, ILayoutBuilder layoutBuilder, LayerCollection layers)
		: base(image, layoutBuilder, layers)
	{
		m_FillStack = new Stack<VectorFillState>();
	}

	public override void Flush()
	{
		base.Flush();
		GetDocument().GetContainerHolder().SetLayers(GetDocument().GetLayers());
	}

	public override void EndPath(GarmenixPath path)
	{
		GetPathBuilder().SetTransform(GetCanvasState().GetTransform());
		// Peek requires a fill pushed by SaveState; an empty stack throws here.
		GetPathBuilder().SetFill(m_FillStack.Peek());
		GetPathBuilder().EndPath(path);
		GetCanvasState().ApplyPath(path);
		// Popping here pairs with the push made when the path began.
		RestoreState(path);
	}

	protected override void SaveState(IPathProvider provider)
	{
		VectorFillState fill = GetCanvasState().GetFillState(provider);
		if (fill != null)
		{
			// Nested fills are clipped: the new fill's shapes are intersected into the enclosing
			// fill's shapes.
			if (m_FillStack.Count > 0)
			{
				List<VectorPathBuilder> outerShapes = m_FillStack.Peek().GetShapes();
				List<VectorPathBuilder> innerShapes = fill.GetShapes();
				VectorDocumentHelper.AppendIntersectedPaths(outerShapes, innerShapes);
			}

			m_FillStack.Push(fill);
		}
	}

	protected override void RestoreState(IPathProvider provider)
	{
		// Pops only when the provider has a fill state, matching the condition under which
		// SaveState pushed.
		if (GetCanvasState().GetFillState(provider) != null)
		{
			m_FillStack.Pop();
		}
	}
}
