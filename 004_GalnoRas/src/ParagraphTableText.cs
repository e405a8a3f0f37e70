/*
 * Wraps an Aspose.Cells text paragraph as a comparison block item whose portions, bounds, index
 * and style are stored by the caller through the overloaded Set and Portions methods. Its name
 * joins the names of its portions, or is the paragraph's type while no portions have been set. Its
 * children are those same portions.
 */
using System.Collections.Generic;
using System.Text;

using GalnoRas.Comparison.Result;

internal sealed class ParagraphTableText : BlockItem
{
	private readonly Aspose.Cells.Drawing.Texts.TextParagraph paragraph;
	private BoxMetrics[] portions;
	private Rectangle rectangle;
	private int index;
	private IShapeStyle formatting;

	internal ParagraphTableText(Aspose.Cells.Drawing.Texts.TextParagraph paragraph)
	{
		this.paragraph = paragraph;
		// Starts with an empty style change list.
		StyleChanges(new List<StyleChangeInfo>());
	}

	internal sealed override BoxMetrics[] Portions()
	{
		return portions;
	}

	internal sealed override void Portions(BoxMetrics[] value)
	{
		portions = value;
	}

	internal override Rectangle Bounds()
	{
		return rectangle;
	}

	internal override void Set(Rectangle value)
	{
		rectangle = value;
	}

	internal override int Index()
	{
		return index;
	}

	internal override void Set(int value)
	{
		index = value;
	}

	internal sealed override IShapeStyle Target()
	{
		return formatting;
	}

	internal sealed override void Set(IShapeStyle value)
	{
		formatting = value;
	}

	internal override string ItemName()
	{
		if (Portions() == null)
		{
			return ((Aspose.Cells.FontSetting)paragraph).Type.ToString();
		}

		StringBuilder sb = new StringBuilder();
		foreach (BoxMetrics portion in Portions())
		{
			sb.Append(portion.ItemName());
		}

		return sb.ToString();
	}

	internal override void Set(string value)
	{
		// The paragraph's text cannot be set through this node.
		throw new System.InvalidOperationException("Failed to set TableText property value.");
	}

	internal override string Label()
	{
		return "Paragraph";
	}

	internal override object Value()
	{
		return paragraph;
	}

	internal override List<ChangeStateBase> Children()
	{
		List<ChangeStateBase> children = new List<ChangeStateBase>();
		// Expects Portions to have been assigned, and each portion to be a ChangeStateBase, or the
		// cast throws InvalidCastException.
		foreach (BoxMetrics portion in Portions())
		{
			children.Add((ChangeStateBase)portion);
		}
		return children;
	}
}
