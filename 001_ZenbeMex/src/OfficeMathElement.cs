/*
 * Presents an OfficeMath node as a shape for layout. Its size comes from a math layout built on
 * first use by LayoutBuildingVisitor and then cached. Its alignment comes from the math node's
 * justification or from the enclosing paragraph. Most shape queries return fixed answers.
 */
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Math;

internal sealed class OfficeMathElement : ShapeLayoutBase2
{
	private FormFieldBase layout;
	private readonly OfficeMath officeMath;

	internal OfficeMathElement(OfficeMath officeMath)
	{
		this.officeMath = officeMath;
	}

	internal override void Bind(TextboxNode node)
	{
		layoutSource = node;
	}

	protected override SizeF ComputeSize()
	{
		// Each call goes through GetLayout, so the first size request builds the layout.
		return new SizeF(GetLayout().bcsb().Width, GetLayout().bcsb().Height);
	}

	internal ParagraphAlignment GetParagraphAlignment()
	{
		MathTextNode mathNode = officeMath.fhfc() as MathTextNode;
		Paragraph paragraph = (Paragraph)officeMath.GetAncestor(NodeType.Paragraph);
		// A paragraph directly inside a structured document tag, with fhgc() or fhgd() true,
		// supplies its own alignment. This case wins even when a math text node exists.
		bool inStructuredTag = paragraph != null
			&& paragraph.ParentNode.NodeType == NodeType.StructuredDocumentTag
			&& (paragraph.fhgc() || paragraph.fhgd());

		if (mathNode == null || inStructuredTag)
		{
			if (!inStructuredTag)
			{
				// Without a MathTextNode, the math is centred.
				return ParagraphAlignment.Center;
			}
			return paragraph.ParagraphFormat.Alignment;
		}

		// Justifications other than Right, Center and CenterGroup fall back to Left.
		switch (mathNode.cabl())
		{
			case OfficeMathJustification.Right:
				return ParagraphAlignment.Right;
			case OfficeMathJustification.Center:
				return ParagraphAlignment.Center;
			case OfficeMathJustification.CenterGroup:
				return ParagraphAlignment.MathElementCenterAsGroup;
			default:
				return ParagraphAlignment.Left;
		}
	}

	private static FormFieldBase BuildLayout(OfficeMath math)
	{
		LayoutBuildingVisitor visitor = new LayoutBuildingVisitor();
		return visitor.BuildMathLayout(math);
	}

	internal override double PositionX
	{
		get
		{
			this.UpdateCachedSize();
			return cachedSize.Height;
		}
	}

	internal override double PositionY
	{
		get
		{
			this.UpdateCachedSize();
			return cachedSize.Width;
		}
	}

	internal override Node GetNode()
	{
		return officeMath;
	}

	internal override bool IsFloating
	{
		get { return true; }
	}

	internal override bool IsInlineShape()
	{
		return false;
	}

	internal override bool IsEmpty()
	{
		return true;
	}

	internal override bool IsHidden
	{
		get { return false; }
	}

	internal override bool HasImageData()
	{
		return false;
	}

	internal override string GetTitle()
	{
		return string.Empty;
	}

	internal override string GetAltText()
	{
		return string.Empty;
	}

	internal override string GetLinkTarget()
	{
		return null;
	}

	internal override bool IsGroup()
	{
		return false;
	}

	internal override bool IsPicture()
	{
		return false;
	}

	internal override bool IsTextBox()
	{
		return false;
	}

	internal override bool IsRotated()
	{
		return false;
	}

	internal override bool IsLocked()
	{
		return false;
	}

	internal override bool IsBehindText()
	{
		return false;
	}

	internal override WrapType GetWrapType()
	{
		return WrapType.Inline;
	}

	internal FormFieldBase GetLayout()
	{
		// The layout is built once and reused, so later changes to the OfficeMath are not
		// reflected in it.
		if (layout == null)
		{
			layout = BuildLayout(officeMath);
		}
		return layout;
	}
}
