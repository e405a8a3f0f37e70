/*
 * Holds a grid box, unsigned width and height, column and row counts and region data on top of the
 * inherited style, and gives the class value equality over all of them. IsEqualTo checks the
 * inherited part through IsSameAs before comparing each field. GetHashCode mixes the base hash
 * with every field, so objects that compare equal also hash alike.
 */
using System;

internal sealed class StyleSettings4 : StyleBase2
{
	private GridBox brush;

	private uint width;

	private uint height;

	private int columns;

	private int rows;

	private RegionData palette;

	public GridBox GetBrush()
	{
		return brush;
	}

	public void SetBrush(GridBox value)
	{
		brush = value;
	}

	public uint GetWidth()
	{
		return width;
	}

	public void SetWidth(uint value)
	{
		width = value;
	}

	public uint GetHeight()
	{
		return height;
	}

	public void SetHeight(uint value)
	{
		height = value;
	}

	public int GetColumns()
	{
		return columns;
	}

	public void SetColumns(int value)
	{
		columns = value;
	}

	public int GetRows()
	{
		return rows;
	}

	public void SetRows(int value)
	{
		rows = value;
	}

	public RegionData GetPalette()
	{
		return palette;
	}

	public void SetPalette(RegionData value)
	{
		palette = value;
	}

	protected bool IsEqualTo(StyleSettings4 other)
	{
		if (IsSameAs(other) && object.Equals(brush, other.brush) && width == other.width && height == other.height && columns == other.columns && rows == other.rows)
		{
			return object.Equals(palette, other.palette);
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (this == obj)
		{
			return true;
		}
		// The exact runtime types must match, so an object of another type never compares equal,
		// even if it shares the same fields.
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return IsEqualTo((StyleSettings4)obj);
	}

	public override int GetHashCode()
	{
		int num = base.GetHashCode() * 397;
		int hashCode = ((brush != null) ? brush.GetHashCode() : 0);
		// The unsigned sizes are cast to int before mixing, so values above int.MaxValue wrap to
		// negatives; equal values still give equal hashes.
		return (((((num ^ hashCode) * 397 ^ (int)width) * 397 ^ (int)height) * 397 ^ columns) * 397 ^ rows) * 397 ^ ((palette != null) ? palette.GetHashCode() : 0);
	}
}
