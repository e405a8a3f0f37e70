/*
 * Lays out one row of a matrix against a shared MatrixLayout. PlaceChildren lets each child run
 * bcpx and passes its bcrp and bcqq, with its column index, to the layout. ArrangeChildren then
 * moves each child across to its column slot and up or down by the gap between its fjwz and the
 * row's. Column positions build up in currentOffset, which adds each column width plus the
 * layout's abkn spacing. Each column's alignment comes from the row's own array, then the row
 * default, then the layout.
 */
using ZenbeMex.Math;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal class MatrixRowLayout : FormFieldBase
{
	/// <summary>
	/// Running horizontal position of the next column, advanced by each column width plus the
	/// spacing.
	/// </summary>
	private float currentOffset;

	private int childCount;

	private ColumnAlignment defaultAlignment;

	private ColumnAlignment[] columnAlignments;

	private readonly MatrixLayout layout;

	private readonly bool equalizeWidths;

	internal MatrixRowLayout(MathContext context, MatrixLayout matrixLayout, OfficeMath officeMath)
		: base(context, officeMath)
	{
		layout = matrixLayout;
		// equalizeWidths is read only when fhfc is a MatrixRow; otherwise it stays false.
		if (officeMath.fhfc().afrp() == MathObjectType.MatrixRow)
		{
			equalizeWidths = ((MatrixContent)(object)officeMath.fhfc()).eryq();
		}
	}

	internal override void PlaceChildren()
	{
		for (int i = 0; i < bcqt().Count; i++)
		{
			FormFieldBase child = bcqt()[i];
			child.bcpx();
			layout.abkf(child.bcrp(), child.bcqq(), i);
			bcqe(child);
		}
	}

	internal override void AddChild(FormFieldBase child)
	{
		// With abkp of 3, a fourth AddChild throws before the base call, so childCount never goes
		// past the layout's limit.
		if (childCount >= layout.abkp())
		{
			throw new ArgumentOutOfRangeException(StringTable.cgza(1247151789));
		}
		base.AddChild(child);
		childCount++;
	}

	protected override void ArrangeChildren()
	{
		float num = 0f;
		if (equalizeWidths)
		{
			for (int i = 0; i < bcqt().Count; i++)
			{
				// num ends as the largest layout width among this row's columns.
				num = Math.Max(num, layout.abkf(i));
			}
		}
		for (int j = 0; j < bcqt().Count; j++)
		{
			FormFieldBase child = bcqt()[j];
			bcqs().bwow((LayoutNode2)child.bcqs());
			float num2 = layout.abkf(j);
			// Equalized offsets skip currentOffset, so every cell is placed within the widest
			// width from the same origin.
			float dx = (equalizeWidths ? GetEqualizedOffset(j, num, num2) : GetChildOffset(j, child));
			float dy = fjwz - child.fjwz;
			if (child.bcqs().aifb() == null)
			{
				child.bcqs().aifb(new AffineMatrix());
			}
			child.bcqs().aifb().Translate(dx, dy, MatrixOrder.Append);
			currentOffset += num2;
			// Spacing goes only between columns: widths 10, 20 and 30 with spacing 5 give 70.
			if (j < bcqt().Count - 1)
			{
				currentOffset += layout.abkn();
			}
		}
		bcpx(new RectangleF(bcsb().X, bcsb().Y, equalizeWidths ? num : currentOffset, bcsb().Height));
		bcqa();
	}

	private float GetEqualizedOffset(int index, float maxWidth, float columnWidth)
	{
		switch (GetAlignment(index))
		{
		case ColumnAlignment.Left:
			return 0f;
		case ColumnAlignment.Right:
			// With maxWidth 30 and column width 10, Right gives 20 and the default (centre) gives
			// 10.
			return maxWidth - columnWidth;
		default:
			return (maxWidth - columnWidth) / 2f;
		}
	}

	internal virtual float GetChildOffset(int index, FormFieldBase child)
	{
		float num = layout.abkf(index);
		return ComputeAlignedOffset(GetAlignment(index), child, num, index);
	}

	internal float ComputeAlignedOffset(ColumnAlignment alignment, FormFieldBase child, float columnWidth, int index)
	{
		switch (alignment)
		{
		case ColumnAlignment.Center:
			return currentOffset + columnWidth / 2f - child.bcrp() / 2f;
		case ColumnAlignment.Left:
			return currentOffset;
		case ColumnAlignment.Right:
			return currentOffset + columnWidth - child.bcrp();
		default:
		{
			// Lines up the child's bcqq with the layout's abkg point for this column, or the
			// child's middle when bcqq is NaN.
			float num = layout.abkg(index);
			return currentOffset + num - (float.IsNaN(child.bcqq()) ? (child.bcsb().Width / 2f) : child.bcqq());
		}
		}
	}

	internal virtual ColumnAlignment GetAlignment(int index)
	{
		// The row array wins only if it covers this index; Inherit means no source gave a value.
		if (GetColumnAlignments() != null && GetColumnAlignments().Length > index)
		{
			return GetColumnAlignments()[index];
		}
		if (defaultAlignment != ColumnAlignment.Inherit)
		{
			return defaultAlignment;
		}
		if (layout.abkq().Length > index)
		{
			return layout.abkq()[index];
		}
		return ColumnAlignment.Inherit;
	}

	internal override bool IsGroupable()
	{
		return false;
	}

	internal MatrixLayout GetLayoutData()
	{
		return layout;
	}

	internal ColumnAlignment[] GetColumnAlignments()
	{
		return columnAlignments;
	}

	internal void SetColumnAlignments(ColumnAlignment[] alignments)
	{
		columnAlignments = alignments;
	}

	internal ColumnAlignment GetDefaultAlignment()
	{
		return defaultAlignment;
	}

	internal void SetDefaultAlignment(ColumnAlignment alignment)
	{
		defaultAlignment = alignment;
	}

	internal bool IsEqualizeWidths()
	{
		return equalizeWidths;
	}
}
