/*
 * A cell-range item that pairs base CellData state with a DiagramShape. Horizontal insert and
 * delete adjustments shift the shape's Width value, and vertical ones its Height value, by the
 * count. When the raw anchor is 0, a pixel offset is moved by the LayoutMath span of the change.
 * Copying clears a context flag around the base copy for Remove scope, and the resize checks
 * reject growth past fixed limits.
 */
using System.Collections.Generic;

internal sealed class SpreadsheetRange : CellData
{
	internal SpreadsheetRange(ShapeCollection2 collection, DiagramShape shape) : base(collection, ShapeKind4.CellRange, collection)
	{
		this.shape = shape;
		this.TextFrame = new StyledText(collection.GetSheet(), this);
	}

	internal DiagramShape GetBounds2()
	{
		return this.shape;
	}

	public DiagramShape Bounds()
	{
		return this.shape;
	}

	/// <summary>
	/// With Remove scope, beto is cleared only for the base copy and then restored. The shape's
	/// layout is refreshed and the width and raw offsets are taken from the source. The shape
	/// itself is copied last in every scope.
	/// </summary>
	internal void ApplyBounds(SpreadsheetRange source, CopyContext context)
	{
		bool previous = context.beto;
		if (context.betg == CopyScope.Remove)
		{
			context.beto = false;
		}
		base.CopyFrom(source, context);
		if (context.betg == CopyScope.Remove)
		{
			context.beto = previous;
			this.shape.UpdateLayout();
			base.SetWidthPixels(source.GetWidthPixels());
			base.GetRawOffsets(source.albv());
		}
		this.shape.CopyFrom(source.shape, context);
	}

	/// <summary>
	/// Throws a Limitation error when Width is at or past bhlw, bhmd accepts the Height, and Width
	/// plus count exceeds 1048575. For example, Width 1048570 with count 10 throws.
	/// </summary>
	internal override void ValidateHorizontalResize(CellRange6 range, int count)
	{
		base.ValidateHorizontalResize(range, count);
		if (this.shape.Width() >= range.bhlw && range.bhmd(this.shape.Height()) && this.shape.Width() + count > 1048575)
		{
			throw new FormulaException(ErrorKind.Limitation, StringPool.Lookup(-187699836));
		}
	}

	internal override void ValidateVerticalResize(CellRange6 range, int count)
	{
		base.ValidateVerticalResize(range, count);
		if (this.shape.Height() >= range.bhly && range.bhma(this.shape.Width()) && this.shape.Height() + count > 16383)
		{
			throw new FormulaException(ErrorKind.Limitation, StringPool.Lookup(-187699836));
		}
	}

	/// <summary>
	/// The base result is ignored and every path returns false. The shape is left alone when its
	/// Width is before index, or, when from is set, when its Height lies outside from..to. A
	/// deletion (negative count) whose span from index to index - count covers the shape calls afpp
	/// with its position, and afpo as well if afpq was true beforehand, without moving the shape.
	/// </summary>
	internal override bool TryAdjustHorizontal(int index, int count, int from, int to)
	{
		base.TryAdjustHorizontal(index, count, from, to);
		if (this.shape.Width() < index)
		{
			return false;
		}
		if (from > -1 && (from > this.shape.Height() || to < this.shape.Height()))
		{
			return false;
		}
		if (count < 0 && this.shape.Width() < index - count)
		{
			bool wasActive = this.shape.Sheet.afpq();
			this.shape.Sheet.afpp(this.shape.Width(), this.shape.Height());
			if (wasActive)
			{
				this.shape.Sheet.afpo();
			}
			return false;
		}
		// afpo runs when from is positive, or when from is 0 and to is below 16383 or 255,
		// depending on legacy compatibility.
		if (from > 0 || (from > -1 && to < (Owner.GetManagers().opi().IsLegacyCompatibility() ? 16383 : 255)))
		{
			this.shape.Sheet.afpo();
		}
		this.shape.Width(this.shape.Width() + count);
		// Only with raw anchor 0 does the offset move. For a deletion it drops by abpg from index
		// to index - count (for count -2, index to index+2); for an insertion it rises by abpg
		// from index to index + count.
		if (this.GetRawAnchor() == 0)
		{
			if (count < 0)
			{
				base.akyt(this.alcf() - LayoutMath.abpg(this, index, 0, index - count, 0));
			}
			else
			{
				base.akyt(this.alcf() + LayoutMath.abpg(this, index, 0, index + count, 0));
			}
		}
		return false;
	}

	/// <summary>
	/// Matches the horizontal case with Width and Height swapped, except that a deletion covering
	/// the shape returns true and makes no sheet calls.
	/// </summary>
	internal override bool TryAdjustVertical(int index, int count, int from, int to)
	{
		base.TryAdjustVertical(index, count, from, to);
		if (this.shape.Height() < index)
		{
			return false;
		}
		if (from > -1 && (from > this.shape.Width() || to < this.shape.Width()))
		{
			return false;
		}
		if (count < 0 && this.shape.Height() < index - count)
		{
			return true;
		}
		this.shape.Height(this.shape.Height() + count);
		if (this.GetRawAnchor() == 0)
		{
			if (count < 0)
			{
				base.akzg(this.alcg() - LayoutMath.abph(this, index, 0, index - count, 0));
			}
			else
			{
				base.akzg(this.alcg() + LayoutMath.abph(this, index, 0, index + count, 0));
			}
		}
		return false;
	}

	private DiagramShape shape;
}
