/*
 * Lays out the children of a NodeLink for a text box and builds a GroupShape4 from them.
 * BuildShape unpacks a five-element argument array and resizes and offsets the link. When a
 * non-wrapping box changes width it realigns lines and rows, it can mirror its children's vertical
 * order, and it builds the shape through a visitor. Helpers share fields: MeasureContentWidth
 * stores into the height field, which ComputeAvailableWidth reads back, and MeasureContentHeight
 * stores into the width field and clears the collapsed flag that ComputeAvailableWidth sets.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;

internal sealed class FrameLayoutBuilder : IFormatting
{
	private float width;

	private float height;

	private bool locked;

	private readonly bool enabled;

	private bool collapsed;

	private LayoutOptions2 layoutState = new LayoutOptions2();

	private readonly Dictionary<ITextBoxLayout, TextboxNode> linkedTextboxes = new Dictionary<ITextBoxLayout, TextboxNode>();

	private static readonly float MaxExtent = UnitConverter4.doru(1073741823);

	private static readonly float MinExtent = UnitConverter4.doru(1);

	public FrameLayoutBuilder(TextboxNode textbox)
	{
		TextboxNode.TryCollectLinked(textbox, linkedTextboxes);
		// Only a box with a link in either direction is enabled.
		enabled = textbox.GetNextLinked() != null || textbox.GetPreviousLinked() != null;
	}

	public LayoutOptions2 GetBrush()
	{
		return layoutState;
	}

	public void SetLayoutState(LayoutOptions2 state)
	{
		layoutState = state;
	}

	public bool IsEnabled()
	{
		return enabled;
	}

	public float GetHeight()
	{
		return height;
	}

	public void SetHeight(float value)
	{
		height = value;
	}

	public bool IsBold()
	{
		return locked;
	}

	public void SetLocked(bool value)
	{
		locked = value;
	}

	public float GetWidth()
	{
		return width;
	}

	public void SetWidth(float value)
	{
		width = value;
	}

	public GroupShape4 BuildShape(object arguments, SizeF size, float offset, Shading shading, bool reverse)
	{
		ValidateArguments(arguments);
		NodeLink link = GetNodeLink(arguments);
		link.byil(shading);
		ITextBoxLayout layout = GetTextBoxLayout(arguments);
		// Checked before SetWidth overwrites the old width, and only for wrap mode None.
		bool widthChanged = link.Width() != UnitConverter4.dotc(size.Width) && layout.WrapMode() == TextBoxWrapMode.None;
		link.SetWidth(UnitConverter4.dotc(size.Width));
		link.SetHeight(UnitConverter4.dotc(size.Height));
		link.byil(UnitConverter4.dotc(offset));
		if (widthChanged)
		{
			AlignContent(link);
		}
		if (reverse)
		{
			ReverseOrder(link);
		}
		qbj factory = new qbj();
		GroupShape4 node = factory.dnwp(new TypeCheckingVisitor(link));
		ResourceVisitor.Attach(node);
		ryl.dvqc(node, link.GetLayoutDocument().GetDocumentNode().dlea());
		return (GroupShape4)node.AttachChildren(null);
	}

	/// <summary>
	/// Each line or row is brought to right alignment if its bajr flag is set, else to left. Lines
	/// are re-spaced at the link width, and rows moved to a new X, only when their current
	/// alignment differs. Rows with bajd set first get acsj from Gap to Width minus Inset.
	/// </summary>
	private static void AlignContent(NodeLink link)
	{
		for (LayoutEntity entity = link.FirstChild(); entity != null; entity = entity.NextEntity())
		{
			if (entity.Kind() == DocumentPartKinds.Line)
			{
				ParagraphContext line = (ParagraphContext)entity;
				ParagraphAlignment paragraphAlignment = line.bajr() ? ParagraphAlignment.Right : ParagraphAlignment.Left;
				if (ParagraphLayout2.GetAlignment(line) != paragraphAlignment)
				{
					NodeSpacing.ajoz(line, link.Width());
					ParagraphLayout2.ApplyParagraphAlignment(line);
				}
			}
			else if (entity.Kind() == DocumentPartKinds.Row)
			{
				RowNode row = (RowNode)entity;
				if (row.bajd())
				{
					int width = link.Gap;
					int width2 = link.Width() - link.Inset;
					row.GetTableStyle().acte().acsj(width, width2);
				}
				TableAlignment tableAlignment = row.bajr() ? TableAlignment.Right : TableAlignment.Left;
				if (row.GetTableStyle().bwxx().efle() != tableAlignment)
				{
					row.SetX(lny.cqcs(row));
				}
			}
		}
	}

	/// <summary>
	/// Swaps Y values from both ends inward and leaves sibling order untouched: with four children
	/// the outer pair and then the inner pair swap; with three the middle one keeps its Y; with
	/// none both ends are null and the loop stops at once.
	/// </summary>
	private static void ReverseOrder(NodeLink link)
	{
		LayoutEntity first = link.FirstChild();
		LayoutEntity last = link.LastChild();
		while (true)
		{
			if (first == last)
			{
				break;
			}
			int y = first.Y();
			first.SetY(last.Y());
			last.SetY(y);
			last = last.PreviousEntity();
			if (first == last)
			{
				break;
			}
			first = first.NextEntity();
		}
	}

	public bool HasNodeEntry(ITextBoxLayout layout)
	{
		return linkedTextboxes.ContainsKey(layout);
	}

	/// <summary>
	/// Follows only forward links, so boxes before the given one are left out; a node not
	/// implementing ITextBoxLayout makes the cast throw.
	/// </summary>
	private static ITextBoxLayout[] CollectLinkedTextBoxes(TextboxNode textbox)
	{
		List<Node> list = new List<Node>();
		while (textbox != null)
		{
			list.Add(textbox.GetNode());
			textbox = textbox.GetNextLinked();
		}
		ITextBoxLayout[] array = new ITextBoxLayout[list.Count];
		for (int i = 0; i < list.Count; i++)
		{
			array[i] = (ITextBoxLayout)list[i];
		}
		return array;
	}

	/// <summary>
	/// When locked is false this returns the height field that MeasureContentWidth fills.
	/// Otherwise, if container width minus spacing is zero or less, it sets collapsed and returns
	/// MinExtent.
	/// </summary>
	private float ComputeAvailableWidth(CompositeNode5 container, ITextBoxLayout layout)
	{
		if (!IsBold())
		{
			return GetHeight();
		}
		float available = GetContainerWidth(container, layout.IsAutoSize()) - layout.Spacing();
		SetCollapsed(available <= 0f);
		if (IsCollapsed())
		{
			available = MinExtent;
		}
		return available;
	}

	private static float GetContainerWidth(CompositeNode5 container, bool usePageWidth)
	{
		int width;
		if (usePageWidth)
		{
			ListInfo info = (ListInfo)container.GetParent().azwn(NodeOwnerKind.fhoe);
			if (info.dqkq() != StoryType.MainText)
			{
				info = ((BoxInfo)container.FindAncestor(DocumentPartKinds.Page)).blbf();
			}
			PageSetup3 pageSetup = ((SectionLayout)info).dxra();
			width = pageSetup.GetHeaderDistance() - pageSetup.GetLeftMargin() - pageSetup.GetRightMargin();
		}
		else
		{
			// Cells whose style flag cnad is set take the width of the nearest page or column
			// ancestor instead of their own.
			width = ((!UsesOwnWidth(container)) ? GetColumnWidth((CompositeNode5)container.FindAncestor(DocumentPartKinds.Page | DocumentPartKinds.Column)) : GetColumnWidth(container));
		}
		return UnitConverter4.doru(width);
	}

	private static int GetColumnWidth(CompositeNode5 container)
	{
		// Columns read the spacing count value from their section setup; others use GetOuterLeft.
		int result = ((container.Kind() == DocumentPartKinds.Column) ? ((ColumnNode)container).blbf().dxra().GetColumnSpacingCountValue() : container.GetOuterLeft());
		return result;
	}

	private static bool UsesOwnWidth(CompositeNode5 container)
	{
		if (container.Kind() != DocumentPartKinds.Cell)
		{
			return true;
		}
		return !((CellNode)container).GetStyle().baid().acte().acse().cnad();
	}

	private void MeasureContentWidth(NodeLink link)
	{
		if (!IsBold())
		{
			return;
		}
		int limit = link.Width();
		int maxWidth = int.MinValue;
		// Stops early once a child reaches the link width, the cap applied after the loop.
		for (LayoutEntity entity = link.FirstChild(); entity != null && maxWidth < limit; entity = entity.NextEntity())
		{
			int val;
			switch (entity.Kind())
			{
				case DocumentPartKinds.Row:
					{
						RowNode row = (RowNode)entity;
						val = row.Width();
						if (entity.GetDocumentNode().dleb())
						{
							TableCell cell = row.GetTableStyle().bwxs().etnf();
							val -= cell.etnj().aldo();
							val += row.GetTableStyle().acte().acse().cnac();
						}
						else
						{
							val -= row.baie().brpo();
						}
						break;
					}
				case DocumentPartKinds.Line:
					{
						ParagraphContext line = (ParagraphContext)entity;
						if (!NodeTypes.adzk(line.bdcb().StoryTypeCode))
						{
							val = limit;
						}
						else
						{
							// A line left of zero widens the result: X -10 and bdbb 200 give right
							// 190, left -10 and width 200, plus any positive dngl.
							int right = line.X() + ParagraphContext.bdbb(line);
							int left = Math.Min(0, line.X());
							val = right - left;
							int extra = Math.Max(0, line.bdbl().dngl());
							val += extra;
						}
						break;
					}
				default:
					throw new InvalidOperationException(StringTable.cgza(1246948782));
			}
			maxWidth = Math.Max(maxWidth, val);
		}
		maxWidth = Math.Min(maxWidth, limit);
		SetHeight(UnitConverter4.doru(maxWidth));
	}

	private void MeasureContentHeight(NodeLink link)
	{
		int top = int.MaxValue;
		int bottom = int.MinValue;
		for (LayoutEntity entity = link.FirstChild(); entity != null; entity = entity.NextEntity())
		{
			top = Math.Min(top, entity.Y());
			bottom = Math.Max(bottom, entity.Y() + entity.Height());
		}
		// Children at Y 0 height 100 and Y 150 height 50 give top 0, bottom 200 and extent 200
		// before doru converts it.
		float extent = UnitConverter4.doru(bottom - top);
		if (IsCollapsed())
		{
			extent = 0f;
			SetCollapsed(false);
		}
		SetWidth(Math.Abs(extent));
	}

	private bool IsCollapsed()
	{
		return collapsed;
	}

	private void SetCollapsed(bool value)
	{
		collapsed = value;
	}

	private static void ValidateArguments(object arguments)
	{
		object[] array = arguments as object[];
		// Requires exactly five items typed, in order, ITextBoxLayout, TextboxNode, BlockRange,
		// NodeLink and CompositeNode5, as PackArguments builds them; the index-based accessors
		// below rely on this check.
		if (array == null || array.Length != 5 || !(array[0] is ITextBoxLayout) || !(array[1] is TextboxNode) || !(array[2] is BlockRange) || !(array[3] is NodeLink) || !(array[4] is CompositeNode5))
		{
			throw new ArgumentException(StringTable.cgza(1246948732), StringTable.cgza(1246948711));
		}
	}

	private static object PackArguments(ITextBoxLayout layout, TextboxNode textbox, BlockRange range, NodeLink link, CompositeNode5 container)
	{
		return new object[5] { layout, textbox, range, link, container };
	}

	private static ITextBoxLayout GetTextBoxLayout(object arguments)
	{
		return (ITextBoxLayout)((object[])arguments)[0];
	}

	private static NodeLink GetNodeLink(object arguments)
	{
		return (NodeLink)((object[])arguments)[3];
	}
}
