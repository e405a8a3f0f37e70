/*
 * Holds a column index, a row index and an offset and length into a byte array. WriteSegment
 * copies length bytes starting at start plus offset from the source array into a new array, then
 * hands that array to the sink's aoam at the given position.
 */
using System;

internal sealed class ByteSegment
{
	private readonly int columnIndex;

	private readonly int rowIndex;

	private readonly int offset;

	private readonly int length;

	public ByteSegment(int columnIndex, int rowIndex, int offset, int length)
	{
		this.columnIndex = columnIndex;
		this.rowIndex = rowIndex;
		this.offset = offset;
		this.length = length;
	}

	internal void WriteSegment(ByteSink sink, byte[] source, int position, int start)
	{
		byte[] data = ExtractSegment(source, start);
		sink.aoam(position, data);
	}

	internal int GetColumnIndex()
	{
		return columnIndex;
	}

	internal int GetRowIndex()
	{
		return rowIndex;
	}

	private byte[] ExtractSegment(byte[] source, int start)
	{
		byte[] array = new byte[length];
		int sourceIndex = start + offset;
		Array.Copy(source, sourceIndex, array, 0, array.Length);
		return array;
	}
}
