/*
 * Wraps a run of consecutive bordered paragraphs in one element and styles that element from the
 * first paragraph's borders and indents and the last paragraph's space after. A BorderGroupState
 * shared by every method tracks the open run and its last paragraph, where a position of zero
 * means no run is open. FlushBorderGroup suspends the state and ends the element early, and
 * CloseBorderGroup resumes the state and reopens the element if a run is still active.
 */
using System.Collections.Generic;

using ZenbeMex;
using ZenbeMex.XAttr;
using ZenbeMex.Drawing;

internal sealed partial class ParagraphBorderRenderer
{
	[Link]
	private readonly ISelectionTarget target;

	[Link]
	private readonly IContentWriter writer;

	private readonly BorderGroupState state;

	internal ParagraphBorderRenderer(ISelectionTarget target, IContentWriter writer)
	{
		this.target = target;
		this.writer = writer;
		this.state = new BorderGroupState();
	}

	/// <summary>
	/// Starts a run only when none is open and a border is visible. The run must also span more
	/// than one paragraph, or its single paragraph must hold a horizontal rule. While a run is
	/// open, the paragraph is handed to Suspend instead.
	/// </summary>
	internal void TryStartBorderGroup(Paragraph paragraph, ParagraphFormatData2 formatData, bool borderOption)
	{
		if (this.state.GetPosition() == 0)
		{
			if (HasVisibleBorder(formatData))
			{
				Paragraph groupEnd = GetGroupEnd(paragraph);
				if (paragraph != groupEnd || HasHorizontalRule(paragraph))
				{
					this.state.Resume(groupEnd);
					this.writer.FlushText();
					this.target.Select().StartElement(StringTable2.Lookup(-2076874210));
					this.target.Select().GetCurrentElement().SetMetadata(Metadata3.BorderGroup);
					AttributeBuilder attributes = BuildBorderAttributes(paragraph, this.state.GetLastParagraph(), borderOption);
					this.target.GetStyle().Apply(attributes);
				}
			}
		}
		else
		{
			this.state.Suspend(paragraph);
		}
	}

	/// <summary>
	/// Only the paragraph recorded as the run's last one ends the element, so paragraphs inside the
	/// run leave it open.
	/// </summary>
	internal void EndBorderGroup(Paragraph paragraph)
	{
		if (paragraph == this.state.GetLastParagraph())
		{
			this.target.Select().EndElement(StringTable2.Lookup(-2076874210));
			this.state.End();
		}
	}

	/// <summary>
	/// Does nothing when no run is open; otherwise it adds rules and attributes to the current
	/// element before suspending the state and ending the element.
	/// </summary>
	internal void FlushBorderGroup()
	{
		if (this.state.GetPosition() != 0)
		{
			ElementNode4 element = this.target.Select().GetCurrentElement();
			RuleSink rules = new RuleSink(element.GetSource());
			rules.AddRule(StringTable2.Lookup(-2076442353));
			rules.AddRule(StringTable2.Lookup(-2076442285));
			rules.AddRule(StringTable2.Lookup(-2076442315));
			element.GetAttributes().Add(StringTable2.Lookup(-2076937115));
			element.GetAttributes().Add(new NamedSourceNode(rules.GetResult()));
			this.state.Suspend();
			this.target.Select().EndElement(StringTable2.Lookup(-2076874210));
		}
	}

	/// <summary>
	/// The state is resumed before it is checked, so the element is reopened only if a suspended
	/// run is restored.
	/// </summary>
	internal void CloseBorderGroup(Paragraph paragraph, bool borderOption)
	{
		this.state.Resume();
		if (this.state.GetPosition() != 0)
		{
			this.target.Select().StartElement(StringTable2.Lookup(-2076874210));
			this.target.Select().GetCurrentElement().SetMetadata(Metadata3.BorderGroup);
			AttributeBuilder attributes = BuildBorderAttributes(paragraph, this.state.GetLastParagraph(), borderOption);
			attributes.Remove(StringTable2.Lookup(-2076438561));
			attributes.Remove(StringTable2.Lookup(-2076438551));
			attributes.Remove(StringTable2.Lookup(-2076438592));
			this.target.GetStyle().Apply(attributes);
		}
	}

	private static AttributeBuilder BuildBorderAttributes(Paragraph first, Paragraph last, bool borderOption)
	{
		ParagraphFormat format = first.ParagraphFormat;
		AttributeBuilder builder = new AttributeBuilder();
		builder.Add(StringTable2.Lookup(-2076790354), StringTable2.Lookup(-2076726069));
		StringTable3.WriteBorders(builder, format.Borders, borderOption);
		// Pulls the margin back by the border's gap and width, e.g. an indent of 36, a distance of
		// 4 and a width of 1 give 31. A first-line indent of -18 then lowers it to 13.
		double leftMargin = format.LeftIndent - format.Borders.Left.DistanceFromText - StringTable3.GetBorderWidth(format.Borders.Left);
		if (format.FirstLineIndent < 0.0)
		{
			leftMargin += format.FirstLineIndent;
		}
		double rightMargin = format.RightIndent - format.Borders.Right.DistanceFromText - StringTable3.GetBorderWidth(format.Borders.Right);
		// For right-to-left paragraphs, the left and right margins are swapped.
		if (format.Bidi)
		{
			double swap = rightMargin;
			rightMargin = leftMargin;
			leftMargin = swap;
		}
		// Space before comes from the first paragraph and space after from the last, so the
		// wrapper spans the whole run.
		builder.Add(format.SpaceBefore, rightMargin, last.ParagraphFormat.SpaceAfter, leftMargin);
		return builder;
	}

	/// <summary>
	/// Walks forward while each paragraph is grouped with the next one; if the first is not
	/// grouped, it returns the same paragraph.
	/// </summary>
	private static Paragraph GetGroupEnd(Paragraph paragraph)
	{
		while (paragraph.IsBorderGroupedWithNext())
		{
			paragraph = (Paragraph)paragraph.GetNextNode();
		}
		return paragraph;
	}

	private static bool HasVisibleBorder(ParagraphFormatData2 formatData)
	{
		return formatData.GetTopBorder().IsVisible || formatData.GetLeftBorder().IsVisible || formatData.GetBottomBorder().IsVisible || formatData.GetRightBorder().IsVisible || formatData.GetHorizontalBorder().IsVisible;
	}

	internal static bool HasHorizontalRule(Paragraph paragraph)
	{
		foreach (Node node in paragraph.GetChildNodes(NodeType.Shape, true))
		{
			if (((Shape)node).IsHorizontalRule)
			{
				return true;
			}
		}
		return false;
	}

	internal BorderPosition GetCurrentState()
	{
		return this.state.GetPosition();
	}

	private sealed partial class BorderGroupState
	{
		/// <summary>
		/// Holds the active run, and the stack keeps saved runs.
		/// </summary>
		private BorderRunState current = new BorderRunState();

		private readonly Stack<BorderRunState> stack = new Stack<BorderRunState>();

		internal sealed class BorderRunState
		{
			private BorderPosition position;

			private Paragraph paragraph;
		}
	}
}
