/*
 * Holds a child shape's anchor as left, top, width and height, while the record on disk stores two
 * corners. Reading turns the far corner into width and height, and writing turns them back into a
 * corner.
 */
using System.IO;

internal sealed class EscherChildAnchor : RecordBase2
{
	private int _left;

	private int _top;

	private int _width;

	private int _height;

	internal EscherChildAnchor()
		: base(ClientDataKind.ChildAnchor, 0)
	{
	}

	protected override void ReadFields(BinaryReader reader)
	{
		_left = reader.ReadInt32();
		_top = reader.ReadInt32();
		// The third and fourth values are the right and bottom edges. For example, left 100 and
		// right 350 give a width of 250, and WriteFields then writes 100 + 250 = 350 again.
		int num = reader.ReadInt32();
		SetWidth(num - _left);
		int num2 = reader.ReadInt32();
		SetHeight(num2 - _top);
	}

	protected override void WriteFields(RecordWriter6 writer)
	{
		writer.WriteInt32(_left);
		writer.WriteInt32(_top);
		writer.WriteInt32(_left + _width);
		writer.WriteInt32(_top + _height);
	}

	internal int GetLeft()
	{
		return _left;
	}

	internal void SetLeft(int value)
	{
		_left = value;
	}

	internal int GetTop()
	{
		return _top;
	}

	internal void SetTop(int value)
	{
		_top = value;
	}

	internal int GetWidth()
	{
		return _width;
	}

	internal void SetWidth(int value)
	{
		_width = value;
	}

	internal int GetHeight()
	{
		return _height;
	}

	internal void SetHeight(int value)
	{
		_height = value;
	}
}
