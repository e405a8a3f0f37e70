/*
 * Provides the layout node for a shape-based text box: construction creates a shape layout adapter
 * for the document node and binds it back to this node, and most geometry and anchoring queries
 * read through that adapter or through fase().ddup(). Width, height, location and relative offset
 * each change with wrap type, framing and anchoring. Text boxes form a doubly linked chain through
 * previous and next references, and group shapes are walked recursively to find or collect linked
 * members. The child shape range, layout state and number override stay unset until a caller asks
 * for them or sets them.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Math;
using ZenbeMex.XAttr;
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class TextboxNode : LayoutNode11, INumbered, ILabelPair
{
	private readonly ShapeLayoutBase2 shapeLayout;

	private BlockRange childShapes;

	[xzi]
	private TextboxNode previousLinked;

	[xzi]
	private TextboxNode nextLinked;

	private NodeLink layoutState;

	private object numberOverride;

	private static readonly NullNumbering nullNumbering = new NullNumbering();

	/// <summary>
	/// Starts at -1 and is copied unchanged into clones.
	/// </summary>
	private int layoutIndex = -1;

	internal TextboxNode(Node node)
	{
		shapeLayout = ShapeLayoutBase2.CreateLayout(node);
		// Must follow the assignment above, because GetNodeAdapter returns the shapeLayout field.
		GetNodeAdapter().Bind(this);
	}

	internal override int NodeDepth
	{
		get
		{
			return 1;
		}
	}

	internal override int ComputeWidth()
	{
		// Inline shapes use the base width; every other wrap type returns the sum of faqu and
		// faqv.
		if (fase().ddup().WrapType() == WrapType.Inline)
		{
			return base.ComputeWidth();
		}
		return faqu() + faqv();
	}

	internal override int PreferredWidth => UnitConverter4.dotc(GetNodeAdapter().PositionX);

	internal override int ContentHeight
	{
		get
		{
			if (IsFramed())
			{
				// Framed boxes take their height from the parent's width, clamped so it never goes
				// below zero.
				return Math.Max(0, Parent().Width());
			}
			return UnitConverter4.dotc(GetNodeAdapter().PositionY);
		}
	}

	internal override int TotalOffset => base.TotalOffset + dlte();

	internal override int ComputeHeight()
	{
		if (akao())
		{
			return 0;
		}
		// A zero dsal value drops only the body height; the frame offset and dlte are still added,
		// so a framed box with dlte 100 yields 2500 + 0 + 100 = 2600.
		int height = (int)fasd().dsal() == 0 ? 0 : base.ComputeHeight();
		return GetFrameOffset() + height + dlte();
	}

	protected override bool ShouldSkipLayout()
	{
		return false;
	}

	internal override StoryType GetStoryType()
	{
		return StoryType.Textbox;
	}

	internal override int StoryTypeCode => 25604;

	internal override bool IsNotPositioned()
	{
		return !fase().ddup().HasWrap();
	}

	internal override bool IsFloating => akas() == (ContentKind2)5121;

	private static LayoutNode11 SelectValid(LayoutNode11 first, LayoutNode11 fallback)
	{
		// Falls back when first is null or fails ccir.
		if (first == null || !first.ccir())
		{
			return fallback;
		}
		return first;
	}

	internal override BlockRange GetChildShapes(bool create)
	{
		// Created only on request, so a call with create false returns null until some caller has
		// passed true.
		if (childShapes == null && create)
		{
			childShapes = new BlockRange(this);
		}
		return childShapes;
	}

	internal override LayoutNode11 CloneShape()
	{
		// A new TextboxNode built from the same document node gets its own adapter, bound to the
		// clone.
		TextboxNode clone = new TextboxNode(GetNode());
		clone.farg(farn());
		clone.layoutIndex = layoutIndex;
		clone.SetLayoutSource(GetLayoutSource());
		if (childShapes != null)
		{
			// Child shapes are copied through bbsz, with the clone passed as the new owner.
			clone.childShapes = childShapes.bbsz(clone);
		}
		exxo(clone);
		return clone;
	}

	internal override Point GetLocation()
	{
		// Wrapped shapes take their location from the edit context, or Point.Empty when no context
		// exists.
		if (fase().ddup().HasWrap())
		{
			EditContext context = EditContext.alky(this);
			if (context == null)
			{
				return Point.Empty;
			}
			return context.allp();
		}
		return base.GetLocation();
	}

	internal PointF GetRelativeOffset(BoxInfo box)
	{
		// Each guard below returns a zero offset: the box is the page, the layout source fails
		// ydt, there is no enclosing row, or the row's table style fails bwxz.
		if (ReferenceEquals(box, AsPage()))
		{
			return PointF.Empty;
		}
		if (!GetLayoutSource().ydt())
		{
			return PointF.Empty;
		}
		RowNode row = FindOutermostRow(this);
		if (row == null)
		{
			return PointF.Empty;
		}
		if (!row.GetTableStyle().bwxz())
		{
			return PointF.Empty;
		}
		RelativeHorizontalPosition horizontal = fase().ddup().HorizontalAnchor();
		RelativeVerticalPosition vertical = fase().ddup().VerticalAnchor();
		// Each axis is used only when the anchor follows the text flow. For example, a Page
		// horizontal anchor with a Paragraph vertical anchor gives (0, converted Y).
		bool useX = IsAnchoredInline() || horizontal == RelativeHorizontalPosition.Column;
		bool useY = IsAnchoredInline() || vertical == RelativeVerticalPosition.Line || vertical == RelativeVerticalPosition.Paragraph;
		float x = UnitConverter4.doru(useX ? box.eprd().X : 0);
		float y = UnitConverter4.doru(useY ? box.eprd().Y : 0);
		return new PointF(x, y);
	}

	internal static bool IsTextboxNode(LayoutNode11 node)
	{
		if (node == null)
		{
			return false;
		}
		// The cast below relies on every node reporting story code 25604 being a TextboxNode.
		if (25604 != node.StoryTypeCode)
		{
			return false;
		}
		return ((TextboxNode)node).GetNodeAdapter().IsAnchored();
	}

	private static RowNode FindOutermostRow(LayoutEntity entity)
	{
		LayoutEntity current = entity;
		RowNode row = null;
		// After each row is found, the search restarts from that row's parent, so the last row
		// assigned is the outermost one; the result is null when there is no row.
		do
		{
			current = current.FindAncestor(DocumentPartKinds.Row);
			if (current != null)
			{
				row = (RowNode)current;
				current = current.Parent();
			}
		}
		while (current != null);
		return row;
	}

	internal override bool IsFramed()
	{
		return fase().dduq();
	}

	internal override bool IsTextWrapped()
	{
		WrapType wrapType = fase().ddup().WrapType();
		return wrapType == WrapType.TopBottom || wrapType == WrapType.Square || wrapType == WrapType.Tight || wrapType == WrapType.Through;
	}

	internal bool IsAnchoredInline()
	{
		ShapeLayout3 layout = fase().ddup();
		// The line's bvbs kind must be Cell, and then any one of the four conditions makes the box
		// count as anchored inline.
		return GetLine().bvbs().Kind() == DocumentPartKinds.Cell && (fase().ddun() || layout.HorizontalAnchor() == RelativeHorizontalPosition.Character || layout.VerticalAnchor() == RelativeVerticalPosition.Line || GetDocumentNode().dleb());
	}

	internal Node GetNode()
	{
		return GetNodeAdapter().GetNode();
	}

	internal TextboxNode GetPreviousLinked()
	{
		return previousLinked;
	}

	internal void SetPreviousLinked(TextboxNode node)
	{
		previousLinked = node;
	}

	internal TextboxNode GetNextLinked()
	{
		return nextLinked;
	}

	internal void SetNextLinked(TextboxNode node)
	{
		nextLinked = node;
	}

	internal TextboxNode GetRootLinked()
	{
		TextboxNode node = this;
		// Follows previous links until a node has none, which is the head of the chain.
		while (node.GetPreviousLinked() != null)
		{
			node = node.GetPreviousLinked();
		}
		return node;
	}

	internal override void ResetState()
	{
		base.ResetState();
	}

	string ILabelPair.Secondary => GetNodeAdapter().GetTitle();

	string ILabelPair.Primary => GetNodeAdapter().GetAltText();

	string ILabelPair.azse()
	{
		return GetNodeAdapter().GetLinkTarget();
	}

	internal ShapeLayoutBase2 GetNodeAdapter()
	{
		return shapeLayout;
	}

	internal NodeLink GetLayoutState()
	{
		return EnsureLayoutState(true);
	}

	internal void SetLayoutState(NodeLink state)
	{
		layoutState = state;
	}

	internal bool ApplyMarkupIfLinked()
	{
		Shape shape = GetNode() as Shape;
		if (shape == null)
		{
			return false;
		}
		// A box counts as linked if its adapter is a group or either chain reference is set; fewp
		// runs only for DML shapes, but the linked result is returned whatever the markup
		// language.
		bool linked = GetNodeAdapter().IsGroup() || GetPreviousLinked() != null || GetNextLinked() != null;
		if (linked && shape.MarkupLanguage == ShapeMarkupLanguage.Dml)
		{
			shape.fewp();
		}
		return linked;
	}

	internal bool HasShapeAncestor()
	{
		return GetNode().GetAncestor(NodeType.Shape) != null;
	}

	internal bool NeedsLinkLayout()
	{
		// TryCollectLinked runs only when ApplyMarkupIfLinked returns false, and the null
		// dictionary makes it detect links without collecting them.
		return ApplyMarkupIfLinked() || TryCollectLinked(this, null);
	}

	private int GetFrameOffset()
	{
		if (!IsFramed())
		{
			return 0;
		}
		return 2500;
	}

	/// <summary>
	/// With a null dictionary this returns true at the first linked descendant. With a dictionary
	/// it visits every child, adds each linked box keyed by its node, and returns false for the
	/// group itself. A chain head that has only a next link is not collected.
	/// </summary>
	internal static bool TryCollectLinked(TextboxNode node, IDictionary<ITextBoxLayout, TextboxNode> linked)
	{
		if (node.faro())
		{
			return false;
		}
		if (node.GetNode().NodeType == NodeType.GroupShape)
		{
			// The child range is created on demand only for DML group shapes.
			bool create = false;
			ShapeBase shape = node.GetNode() as ShapeBase;
			if (shape != null && shape.MarkupLanguage == ShapeMarkupLanguage.Dml)
			{
				create = true;
			}
			BlockRange children = node.GetChildShapes(create);
			children.cxiv().bpzy();
			while (children.cxiv().bqac() && !children.cxiv().bqah())
			{
				if (TryCollectLinked((TextboxNode)children.cxiv().bpzz(), linked) && linked == null)
				{
					return true;
				}
			}
		}
		else if (node.GetPreviousLinked() != null || node.GetNodeAdapter().IsGroup())
		{
			if (linked != null)
			{
				// Dictionary Add throws if the same node is already a key.
				linked.Add((ITextBoxLayout)node.GetNode(), node);
			}
			return true;
		}
		return false;
	}

	internal NodeLink EnsureLayoutState(bool create)
	{
		if (layoutState == null && create)
		{
			layoutState = new NodeLink(this);
		}
		return layoutState;
	}

	internal bool IsDisplayMath()
	{
		if (GetNode().NodeType != NodeType.OfficeMath)
		{
			return false;
		}
		OfficeMath math = (OfficeMath)GetNode();
		// Display math means neither fhev nor fheu is set.
		return !(math.fhev() || math.fheu());
	}

	int INumbered.amkj()
	{
		if (numberOverride != null)
		{
			// Once a value has been set, it takes precedence over fase().ddum().
			return (int)numberOverride;
		}
		return fase().ddum();
	}

	void INumbered.amkj(int value)
	{
		numberOverride = value;
	}

	private INumbered GetNumberedSource()
	{
		if (!(GetNode() is INumbered))
		{
			// Nodes that do not implement INumbered share one static NullNumbering instance.
			INumbered fallback = nullNumbering;
			return fallback;
		}
		return (INumbered)GetNode();
	}
}
