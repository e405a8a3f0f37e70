/*
 * A visitor with no behavior: every void callback has an empty body, so a traversal through it
 * leaves no state behind. Methods that must return something create a new DefaultProvider, or its
 * default node, on each call instead of sharing an instance. Owner and Children return null and
 * IsComplete returns false, so callers that read these must cope with null values and an
 * unfinished state.
 */
using System.Drawing;
using System.Drawing.Imaging;

internal sealed class NullNodeVisitor : NodeVisitorBase2
{
	public void Visit(SizeF size, GraphicsRecorder recorder)
	{
	}

	public void Visit()
	{
	}

	public void Leave()
	{
	}

	public void Visit(ParagraphLayout value)
	{
	}

	public void Leave(ParagraphLayout value)
	{
	}

	public void Visit(TableFormat value)
	{
	}

	public void Leave(TableFormat value)
	{
	}

	public FieldResult Visit(LinkTarget value)
	{
		// The provider itself is the field result, and a new one is made per call.
		return new DefaultProvider();
	}

	public void Visit(LayoutNode2 value, FieldResult result)
	{
	}

	public void Visit(BookmarkInfo value)
	{
	}

	public void Begin()
	{
	}

	public void Visit(PageMargins value)
	{
	}

	public void Leave(PageMargins value)
	{
	}

	public void Visit(GroupNode2 value)
	{
	}

	public void Leave(GroupNode2 value)
	{
	}

	public void Visit(CellLayout value)
	{
	}

	public void Leave(CellLayout value)
	{
	}

	public void Visit(LayoutNode3 value)
	{
	}

	public void Leave(LayoutNode3 value)
	{
	}

	public void Visit(LabeledShape value)
	{
	}

	public void End()
	{
	}

	public void Visit(BlockInfo value)
	{
	}

	public void Finish()
	{
	}

	public void Begin(LayoutNode3 value)
	{
	}

	public void End(LayoutNode3 value)
	{
	}

	public void Finish(LayoutNode3 value)
	{
	}

	public void Close(LayoutNode3 value)
	{
	}

	public void Visit(PageLayoutItem value)
	{
	}

	/// <summary>
	/// This and CreateFallbackResult return the same kind of default, so the fallback path gives
	/// the same result as the normal one.
	/// </summary>
	public CompositeNode4 CreateResult()
	{
		return new DefaultProvider().CreateDefault();
	}

	public CompositeNode4 CreateFallbackResult()
	{
		return new DefaultProvider().CreateDefault();
	}

	public void Close()
	{
	}

	public void Reset()
	{
	}

	public CompositeNode4 Visit(ObjectRecord value)
	{
		return new DefaultProvider().CreateDefault();
	}

	public void Visit(ChangeTarget value)
	{
	}

	public void Visit(ShapeFrameBase value)
	{
	}

	public IChainLink Owner
	{
		// No owner is ever reported.
		get
		{
			return null;
		}
	}

	public bool IsComplete
	{
		// Always false, so code waiting for completion never sees it from this visitor.
		get
		{
			return false;
		}
	}

	public NodeList2<VisitableNode2> Children
	{
		// Returns null rather than an empty list.
		get
		{
			return null;
		}
	}
}
