/*
 * Holds a region as bounds plus a list of rectangles, read either from a banded binary layout or
 * from a plain count-and-rectangles layout. Either read clears the previous rectangles first.
 */
using System.Drawing;

internal sealed class RegionRecord : IIndexedResource
{
	int _version;

	RectangleF _bounds = RectangleF.Empty;

	readonly RectangleList _cells = new RectangleList();

	public RegionRecord()
	{
	}
	internal void ReadBinary(ShapeBinaryReader reader)
	{

		try
		{
			reader.ReadInt16();
			reader.ReadInt16();
			reader.ReadInt32();
			reader.ReadInt16();
			// Only the band count is kept from the header; the other fields are read to move past
			// them.
			short rowSize = reader.ReadInt16();
			reader.ReadInt16();

			_bounds = reader.ReadRectangleReversed();

			_cells.Clear();
			for (int row = 0; row < rowSize; row++)
			{
				int cellNum = reader.ReadUInt16();
				int top = reader.ReadUInt16();
				int bottom = reader.ReadUInt16();
				// Each band stores start and end pairs, so cellNum counts values, not rectangles:
				// 4 values give 2 rectangles spanning top to bottom.
				for (int i = 0; i < cellNum / 2; i++)
				{
					int start = reader.ReadUInt16();
					int end = reader.ReadUInt16();
					_cells.Add(new RectangleF(start, top, end - start, bottom - top));
				}
				reader.ReadUInt16();
			}
		}
		catch
		{
			return;
		}
	}
	internal void ReadFromStream(BinaryDataReader reader)
	{
		reader.ReadInt32();
		reader.ReadInt32();
		int count = reader.ReadInt32();
		reader.ReadInt32();

		_bounds = reader.ReadRectangleInt();
		_cells.Clear();
		for (int i = 0; i < count; i++)
		{
			_cells.Add(reader.ReadRectangleInt());
		}
	}
	public RecordKind Category()
	{
		return RecordKind.Table;
	}

	public int Version()
	{
		return _version;
	}

	public void Version(int value)
	{
		_version = value;
	}

	internal RectangleF GetBounds()
	{
		return _bounds;
	}

	internal void SetBounds(RectangleF value)
	{
		_bounds = value;
	}

	internal RectangleList GetCells()
	{
		return _cells;
	}
}
