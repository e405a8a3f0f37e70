/*
 * Keeps one byte per entry of codes in its own array and serves the base class's GetOffset and
 * SetOffset from it. Reset zeroes that array before the base reset, and CopyBlock forwards to
 * Pack.
 */
using System.Collections.Generic;

internal sealed class IndexedBuffer : BitDepthReducer
{
	private readonly byte[] values;

	public IndexedBuffer(ushort[] codes, double[] factors)
		: base(codes, factors)
	{
		values = new byte[codes.Length];
	}

	public override void Reset()
	{
		for (int index = values.Length - 1; index >= 0; index--)
		{
			values[index] = 0;
		}
		base.Reset();
	}

	protected override int GetOffset(int
		index)
	{
		// Stored values are bytes, so offsets read back always fall within 0 to 255.
		return values[index];
	}

	protected override void SetOffset(int
		index, byte value)
	{
		values[index] = value;
	}

	public override void CopyBlock(IList<byte>
		data, int start, int length, int width)
	{
		Pack(null, data, ref start, length, width);
	}
}
