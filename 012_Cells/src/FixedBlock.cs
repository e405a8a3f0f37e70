/*
 * Holds a byte block whose length comes from a shared size constant, filled by copying from an
 * array or by reading a stream, and copied out again.
 */
using System;
using System.IO;

internal sealed class FixedBlock : FlaggedEquatable
{
	public static readonly int Size = SizeConstants.ucr;

	private readonly byte[] data = new byte[Size];

	public FixedBlock(byte[] A_0, int A_1)
		: base(false)
	{
		Array.Copy(A_0, A_1, data, 0, Size);
	}

	public FixedBlock(Stream A_0)
		: base(false)
	{
		// A stream that ends before Size bytes arrive throws instead of leaving a partly filled
		// block.
		if (Size != StreamHelpers.ReadInto(A_0, data))
		{
			throw new EndOfStreamException(StringPool.Lookup(-188368723));
		}
	}

	public void CopyTo(byte[] A_0, int A_1)
	{
		Array.Copy(data, 0, A_0, A_1, Size);
	}

	public byte[] Clone()
	{
		return ByteUtil.mhb(data);
	}
}
