/*
 * Builds the set of formatting properties written for one paragraph. These cover margins from
 * indents, borders and automatic spacing; padding from border distances; and first-line indent,
 * alignment, keep and break flags, line spacing, borders, shading, frame alignment, baseline and
 * outline level. BuildParagraphProperties calls CreateProperties, which writes what the
 * paragraph's format calls for. ApplyDefaults then fills every name still unset from the table
 * built by the static constructor. HasSpacingSuppressedBefore and HasSpacingSuppressedAfter are
 * separate tests of the same-style spacing rule.
 */
using ZenbeMex;
using ZenbeMex.Math;
using ZenbeMex.Tables;

internal static class ParagraphSpacing
{
	private static readonly ContextProvider defaults;

	/// <summary>
	/// Each entry here is only a fallback for ApplyDefaults. A name that CreateProperties sets wins
	/// over it, and a name that CreateProperties leaves unset still appears in the result.
	/// </summary>
	static ParagraphSpacing()
	{
		defaults = new ContextProvider();
		defaults.Set(StringTable.GetString(1247612111), 0d, UnitKind.Point);
		defaults.Set(StringTable.GetString(1247104974), StringTable.GetString(1247207928));
		defaults.Set(StringTable.GetString(1247612093), 2d);
		defaults.Set(StringTable.GetString(1247612304), 2d);
		defaults.Set(StringTable.GetString(1247103116), StringTable.GetString(1247208837));
		defaults.Set(StringTable.GetString(1247612227), StringTable.GetString(1247159308));
		defaults.Set(StringTable.GetString(1247103370), StringTable.GetString(1247159308));
		defaults.Set(StringTable.GetString(1247612251), StringTable.GetString(1247159308));
		defaults.Set(StringTable.GetString(1247614536), StringTable.GetString(1247610632));
		defaults.Set(StringTable.GetString(1247615929), 0d, UnitKind.Point);
		defaults.Set(StringTable.GetString(1247615968), 0d, UnitKind.Point);
		defaults.Set(StringTable.GetString(1247615912), 0d, UnitKind.Point);
		defaults.Set(StringTable.GetString(1247618061), 0d, UnitKind.Point);
		defaults.Set(StringTable.GetString(1247612277), 0d, UnitKind.Point);
		defaults.Set(StringTable.GetString(1247615957), 0d, UnitKind.Point);
		defaults.Set(StringTable.GetString(1247612290), 0d, UnitKind.Point);
		defaults.Set(StringTable.GetString(1247615987), 0d, UnitKind.Point);
		defaults.Set(ColorKind2.Foreground, ColorKind2.Automatic, ColorKind2.Background);
	}

	internal static ContextProvider BuildParagraphProperties(Paragraph paragraph, ParagraphFormat format, double lineHeight, BorderPosition position, bool suppressBefore, bool suppressAfter, PageLayout layout, bool fullExport)
	{
		ContextProvider properties = CreateProperties(paragraph, format, lineHeight, position, suppressBefore, suppressAfter, layout, fullExport);
		ParagraphSpacing.ApplyDefaults(properties);
		return properties;
	}

	internal static bool HasSpacingSuppressedBefore(Paragraph paragraph)
	{
		// True only when the format asks for no space between same-style paragraphs and the
		// previous content node is a paragraph with the same style name; any other neighbour, or
		// none, gives false.
		bool suppressed = false;
		if (paragraph.ParagraphFormat.NoSpaceBetweenParagraphsOfSameStyle)
		{
			Paragraph previous = paragraph.GetPreviousContentNode() as Paragraph;
			suppressed = previous != null && paragraph.GetStyle().Name == previous.GetStyle().Name;
		}
		return suppressed;
	}

	internal static bool HasSpacingSuppressedAfter(Paragraph paragraph)
	{
		// Mirrors the test above, using the next content node.
		bool suppressed = false;
		if (paragraph.ParagraphFormat.NoSpaceBetweenParagraphsOfSameStyle)
		{
			Paragraph next = paragraph.GetNextContentNode() as Paragraph;
			suppressed = next != null && paragraph.GetStyle().Name == next.GetStyle().Name;
		}
		return suppressed;
	}

	internal static void ComputeAutoSpacing(Paragraph paragraph, ParagraphFormat format, IndentSet spacing)
	{
		ParagraphFormat previousFormat = null;
		ParagraphFormat nextFormat;
		bool applyBefore;
		Cell cell;
		// Unlike the suppress tests, the neighbours here are the immediate sibling nodes, and only
		// paragraphs count. Their formats are rebuilt from their own attributes and the document
		// styles.
		var previousNode = paragraph.GetPreviousNode();
		if (previousNode != null && previousNode.NodeType == NodeType.Paragraph)
		{
			var previousParagraph = (Paragraph)previousNode;
			previousFormat = new ParagraphFormat(AlignmentMapper.GetParagraphAttributes(previousParagraph), previousParagraph.Document.Styles);
		}
		nextFormat = null;
		var nextNode = paragraph.GetNextNode();
		if (nextNode != null && nextNode.NodeType == NodeType.Paragraph)
		{
			var nextParagraph = (Paragraph)nextNode;
			nextFormat = new ParagraphFormat(AlignmentMapper.GetParagraphAttributes(nextParagraph), nextParagraph.Document.Styles);
		}
		var document = (Document)paragraph.Document;
		// When HTML-style auto spacing is allowed, an auto value becomes 14, or 0 if the position
		// rules below turn it off; an explicit value is used as it is.
		if (!document.CompatibilityOptions.DoNotUseHTMLParagraphAutoSpacing)
		{
			applyBefore = true;
			bool applyAfter = true;
			// No auto space is added before the first paragraph of the first section's body or of
			// a cell, after the last paragraph of a cell, or between two list items.
			if (paragraph == document.FirstSection.Body.FirstParagraph)
			{
				applyBefore = false;
			}
			cell = (Cell)paragraph.GetAncestor(NodeType.Cell);
			if (cell != null && paragraph == cell.FirstParagraph)
			{
				applyBefore = false;
			}
			if (cell != null && paragraph == cell.LastParagraph)
			{
				applyAfter = false;
			}
			if (previousFormat != null && previousFormat.IsListItem && format.IsListItem)
			{
				applyBefore = false;
			}
			if (nextFormat != null && nextFormat.IsListItem && format.IsListItem)
			{
				applyAfter = false;
			}
			if (format.SpaceBeforeAuto & applyBefore)
			{
				spacing.SetTop(14);
			}
			else if (!format.SpaceBeforeAuto)
			{
				spacing.SetTop(format.SpaceBefore);
			}
			else
			{
				spacing.SetTop(0);
			}
			if (format.SpaceAfterAuto & applyAfter)
			{
				spacing.SetBottom(14);
			}
			else if (!format.SpaceAfterAuto)
			{
				spacing.SetBottom(format.SpaceAfter);
			}
			else
			{
				spacing.SetBottom(0);
			}
			return;
		}
		// When the compatibility option turns auto spacing off, the neighbours' spacing is added
		// in. SpaceBefore 6 after a paragraph with SpaceAfter 12 gives a top of 18, and the bottom
		// likewise adds the next paragraph's SpaceBefore.
		spacing.SetTop(format.SpaceBefore);
		if (previousFormat != null)
		{
			spacing.SetTop(spacing.GetTop() + previousFormat.SpaceAfter);
		}
		spacing.SetBottom(format.SpaceAfter);
		if (nextFormat != null)
		{
			spacing.SetBottom(spacing.GetBottom() + nextFormat.SpaceBefore);
		}
	}

	private static ContextProvider CreateProperties(Paragraph paragraph, ParagraphFormat format, double lineHeight, BorderPosition position, bool suppressBefore, bool suppressAfter, PageLayout layout, bool fullExport)
	{
		ContextProvider properties = new ContextProvider();
		// inBorderGroup is true for every position except Middle.
		ParagraphSpacing.WriteMargins(paragraph, format, position != BorderPosition.Middle, suppressBefore, suppressAfter, layout, properties);
		ParagraphSpacing.WritePadding(format, position, suppressBefore, suppressAfter, layout, properties);
		var firstLineIndent = ListResolver.Resolve(paragraph).GetFirstLineIndent();
		// When MathUtil.IsNotFinite reports the indent, nothing is written and the table default
		// applies.
		if (!MathUtil.IsNotFinite(firstLineIndent))
		{
			properties.Set(StringTable.GetString(1247612111), firstLineIndent, UnitKind.Point);
		}
		var math = FindSingleMath(paragraph);
		ParagraphAlignment alignment;
		// A paragraph whose only child is an equation takes the equation's justification when it
		// differs from the default for the direction. Otherwise the paragraph alignment is used,
		// with left and right swapped for right-to-left text. The result is written only when it
		// differs from the direction's default. For example, a right-to-left paragraph aligned
		// Left mirrors to Right, which is the default, so nothing is written.
		if (math != null && math.Justification != ParagraphSpacing.DefaultJustification(format.Bidi))
		{
			alignment = ToAlignment(math.Justification);
		}
		else
		{
			alignment = MirrorAlignment(format.Alignment, format.Bidi);
		}
		if (alignment != ParagraphSpacing.DefaultAlignment(format.Bidi))
		{
			properties.Set(StringTable.GetString(1247614536), AlignmentMapper.ToCssValue(alignment));
		}
		if (format.KeepTogether)
		{
			properties.Set(StringTable.GetString(1247612227), StringTable.GetString(1247610618));
		}
		if (format.KeepWithNext)
		{
			properties.Set(StringTable.GetString(1247103370), StringTable.GetString(1247610618));
		}
		if (format.PageBreakBefore)
		{
			properties.Set(StringTable.GetString(1247612251), StringTable.GetString(1247103347));
		}
		// Turning widow control off writes 0 for two names whose table defaults are 2.
		if (!format.WidowControl)
		{
			properties.Set(StringTable.GetString(1247612093), 0d);
			properties.Set(StringTable.GetString(1247612304), 0d);
		}
		// Multiple spacing is written as a rounded percent and skipped at 100, so 1.15 gives 115;
		// it also writes lineHeight under another name. AtLeast writes the larger of the format's
		// spacing and lineHeight, Exactly writes the format's spacing, and any other rule throws.
		switch (format.LineSpacingRule)
		{
		case LineSpacingRule.Multiple:
			double percent = System.Math.Round(format.GetLineSpacingMultiple() * 100);
			if (percent != 100)
			{
				properties.SetPercent(StringTable.GetString(1247103116), percent);
			}
			properties.Set(StringTable.GetString(1247103544), lineHeight, UnitKind.Point);
			break;
		case LineSpacingRule.AtLeast:
			double atLeast = System.Math.Max(format.LineSpacing, lineHeight);
			properties.Set(StringTable.GetString(1247103116), atLeast, UnitKind.Point);
			break;
		case LineSpacingRule.Exactly:
			properties.Set(StringTable.GetString(1247103116), format.LineSpacing, UnitKind.Point);
			break;
		default:
			throw new System.InvalidOperationException(StringTable.GetString(1247802411));
		}
		// The Middle position writes every border. Elsewhere, a visible horizontal border is
		// written as the bottom border, except at MiddleWithBorders.
		if (position == BorderPosition.Middle)
		{
			BorderRenderer.WriteBorders(properties, format.Borders, fullExport);
		}
		else if (format.Borders.Horizontal.IsVisible && position != BorderPosition.MiddleWithBorders)
		{
			BorderRenderer.WriteBorder(properties, format.Borders.Horizontal, BorderType.Bottom, false, false, fullExport, false);
		}
		ShadingConverter.WriteShading(format.Shading, properties);
		if (paragraph.FrameFormat.IsFrame)
		{
			// Frame alignment is written only for framed paragraphs, and only when its enum name
			// differs from one table string.
			string frameAlignment = EnumNames.ToName(format.GetFrameAlignment());
			if (frameAlignment != StringTable.GetString(1247608959))
			{
				properties.Set(StringTable.GetString(1247614527), frameAlignment);
			}
		}
		// Auto and Baseline add nothing; any other baseline alignment becomes a class attribute
		// carrying the enum name.
		if (format.BaselineAlignment != BaselineAlignment.Auto && format.BaselineAlignment != BaselineAlignment.Baseline)
		{
			properties.Set(new ClassAttribute(StringTable.GetString(1247612037), EnumNames.ToName(format.BaselineAlignment)));
		}
		// The outline level is written only in full export and shifted by one, so an OutlineLevel
		// with numeric value 0 is written as 1.
		if (fullExport && format.OutlineLevel != OutlineLevel.BodyText)
		{
			properties.Set(StringTable.GetString(1247620270), (int)format.OutlineLevel + 1);
		}
		return properties;
	}

	private static void ApplyDefaults(ContextProvider properties)
	{
		// A default is copied only where CreateProperties left the name null, so values already
		// set, including zeros, are kept.
		foreach (PropertyEntry entry in defaults)
		{
			string name = entry.GetName();
			if (properties[name] == null)
			{
				properties[name] = defaults[name];
			}
		}
	}

	private static void WriteMargins(Paragraph paragraph, ParagraphFormat format, bool inBorderGroup, bool suppressBefore, bool suppressAfter, PageLayout layout, ContextProvider properties)
	{
		IndentSet margins = new IndentSet();
		var indents = ListResolver.Resolve(paragraph);
		// Inside a border group the paragraph's own left and right indents are dropped, and the
		// only left margin is room for a hanging first line: an indent of -18 gives 18. Top and
		// bottom are zeroed below as well.
		if (inBorderGroup)
		{
			margins.SetLeft(0);
			if (indents.GetFirstLineIndent() < 0)
			{
				margins.SetLeft(-indents.GetFirstLineIndent());
			}
			margins.SetRight(0);
		}
		else
		{
			margins.SetLeft(indents.GetLeftIndent());
			margins.SetRight(indents.GetRightIndent());
			// Outside a group, each side's border width and distance from text are subtracted from
			// the indent, and right-to-left text uses the opposite side's border. Left indent 36
			// with distance 4 and width 1 gives 31.
			Border leftBorder = format.Bidi ? format.Borders.Right : format.Borders.Left;
			margins.SetLeft(margins.GetLeft() - (leftBorder.DistanceFromText + BorderRenderer.GetWidth(leftBorder)));
			Border rightBorder = format.Bidi ? format.Borders.Left : format.Borders.Right;
			margins.SetRight(margins.GetRight() - (rightBorder.DistanceFromText + BorderRenderer.GetWidth(rightBorder)));
		}
		// Suppression comes after ComputeAutoSpacing, so it overrides auto and explicit spacing
		// alike.
		ComputeAutoSpacing(paragraph, format, margins);
		if (suppressBefore | inBorderGroup)
		{
			margins.SetTop(0);
		}
		if (suppressAfter | inBorderGroup)
		{
			margins.SetBottom(0);
		}
		IndentSet resolved = margins.Resolve(layout, format.Bidi);
		properties.Set(StringTable.GetString(1247615929), resolved.GetTop(), UnitKind.Point);
		properties.Set(StringTable.GetString(1247615968), resolved.GetRight(), UnitKind.Point);
		properties.Set(StringTable.GetString(1247615912), resolved.GetBottom(), UnitKind.Point);
		properties.Set(StringTable.GetString(1247618061), resolved.GetLeft(), UnitKind.Point);
	}

	private static void WritePadding(ParagraphFormat format, BorderPosition position, bool suppressBefore, bool suppressAfter, PageLayout layout, ContextProvider properties)
	{
		BorderSpacing spacing = new BorderSpacing();
		var padding = spacing.Resolve(layout, format.Bidi);
		// Left and right padding always take the distance from text of the border on the same
		// side; unlike WriteMargins, the borders are not swapped for right-to-left text.
		padding.SetLeft(padding.GetLeft() + format.Borders.Left.DistanceFromText);
		padding.SetRight(padding.GetRight() + format.Borders.Right.DistanceFromText);
		switch (position)
		{
		case BorderPosition.Middle:
			if (!suppressBefore)
			{
				padding.SetTop(padding.GetTop() + format.Borders.Top.DistanceFromText);
			}
			if (!suppressAfter)
			{
				padding.SetBottom(padding.GetBottom() + format.Borders.Bottom.DistanceFromText);
			}
			break;
		// At this position WriteMargins has zeroed the top and bottom margins, so SpaceAfter is
		// added to the padding here unless suppressed. The top always gets the top border's
		// distance, and a visible horizontal border adds that distance at the bottom too.
		case BorderPosition.MiddleWithFirstBorder:
			padding.SetTop(padding.GetTop() + format.Borders.Top.DistanceFromText);
			if (format.Borders.Horizontal.IsVisible)
			{
				padding.SetBottom(padding.GetBottom() + format.Borders.Top.DistanceFromText);
			}
			if (!suppressAfter)
			{
				padding.SetBottom(padding.GetBottom() + format.SpaceAfter);
			}
			break;
		// SpaceAfter likewise moves into the padding unless suppressed, and a visible horizontal
		// border adds the top border's distance both above and below.
		case BorderPosition.MiddleWithLastBorder:
			if (!suppressAfter)
			{
				padding.SetBottom(padding.GetBottom() + format.SpaceAfter);
			}
			if (format.Borders.Horizontal.IsVisible)
			{
				padding.SetTop(padding.GetTop() + format.Borders.Top.DistanceFromText);
				padding.SetBottom(padding.GetBottom() + format.Borders.Top.DistanceFromText);
			}
			break;
		case BorderPosition.MiddleWithBorders:
			// Only a visible horizontal border adds the top distance here, while the bottom
			// distance is always added.
			if (format.Borders.Horizontal.IsVisible)
			{
				padding.SetTop(padding.GetTop() + format.Borders.Top.DistanceFromText);
			}
			padding.SetBottom(padding.GetBottom() + format.Borders.Bottom.DistanceFromText);
			break;
		}
		padding.MarkTop(true);
		padding.MarkRight(true);
		padding.MarkBottom(true);
		padding.MarkLeft(true);
		padding.WriteTo(properties);
	}

	private static ParagraphAlignment MirrorAlignment(ParagraphAlignment alignment, bool bidi)
	{
		if (bidi)
		{
			switch (alignment)
			{
			case ParagraphAlignment.Left:
				return ParagraphAlignment.Right;
			case ParagraphAlignment.Right:
				return ParagraphAlignment.Left;
			}
		}
		return alignment;
	}

	private static OfficeMath FindSingleMath(Paragraph paragraph)
	{
		// Every direct child is counted, so an equation is returned only when it is the
		// paragraph's only child; an equation next to a run gives null.
		int count = 0;
		OfficeMath math = null;
		for (Node node = paragraph.GetFirstChildNode(); node != null; node = node.GetNextNode())
		{
			++count;
			if (node.NodeType == NodeType.OfficeMath)
			{
				math = (OfficeMath)node;
			}
		}
		return count != 1 ? null : math;
	}

	private static ParagraphAlignment ToAlignment(OfficeMathJustification justification)
	{
		// Any justification other than Left or Right maps to Center.
		switch (justification)
		{
		case OfficeMathJustification.Left:
			return ParagraphAlignment.Left;
		case OfficeMathJustification.Right:
			return ParagraphAlignment.Right;
		}
		return ParagraphAlignment.Center;
	}

	private static ParagraphAlignment DefaultAlignment(bool bidi)
	{
		return bidi ? ParagraphAlignment.Right : ParagraphAlignment.Left;
	}

	private static OfficeMathJustification DefaultJustification(bool bidi)
	{
		return bidi ? OfficeMathJustification.Right : OfficeMathJustification.Left;
	}
}
