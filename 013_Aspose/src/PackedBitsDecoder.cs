/*
 * Unpacks samples of N bits into whole-byte output units by table lookup. Prepare derives the mask
 * and the per-byte and per-unit counts from N and B. Decode builds the lookup table once, through
 * the subclass's BuildLookup, then copies each source byte's expanded entry row by row.
 */
using System;

internal abstract class PackedBitsDecoder : Codec
{
	protected int bytesPerUnit;

	protected int samplesPerRow;

	protected int samplesPerByte;

	protected int valueMask;

	private byte[][] lookupTable;

	protected abstract byte[][] BuildLookup(int[] values);

	protected override void Prepare()
	{
		if (T == null)
		{
			throw new ArgumentNullException(StringTable.d(2013448127));
		}
		// With N 4 and B 8: 16 levels, mask 15, two samples per byte, B/N gives 2, and one byte
		// per unit.
		int levels = (int)Math.Pow(2.0, N);
		valueMask = levels - 1;
		samplesPerByte = 8 / N;
		samplesPerRow = B / N;
		bytesPerUnit = B / 8;
	}

	protected override void Decode(byte[] source, int sourceOffset, int startBit, int sampleCount, int rowCount, byte[] destination, int destinationOffset, int destinationStride)
	{
		if (lookupTable == null)
		{
			int[] values = Codec.d(T, N).eoiFd();
			lookupTable = BuildLookup(values);
		}
		for (int row = 0; row < rowCount; row++)
		{
			int endBit = startBit + sampleCount * N;
			int lastByte = (endBit - 1) / 8;
			int firstByte = startBit / 8;
			int byteCount = lastByte - firstByte + 1;
			int bitPosition = startBit;
			// A row that starts mid-byte skips the samples already passed in its first entry:
			// startBit 4 with N 2 and one byte per unit begins at entry offset 2.
			int entryOffset = startBit % 8 / N * bytesPerUnit;
			int written = 0;
			for (int i = 0; i < byteCount; i++)
			{
				byte[] entry = lookupTable[source[i + u * row + sourceOffset]];
				// Counts the samples up to the next byte boundary or the row end, whichever comes
				// first.
				int samples = (Math.Min((bitPosition + 8) / 8 * 8, endBit) - bitPosition) / N;
				int length = samples * bytesPerUnit;
				Buffer.BlockCopy(entry, entryOffset, destination, destinationOffset + written, length);
				bitPosition += samples * N;
				entryOffset = 0;
				written += length;
			}
			destinationOffset += destinationStride;
		}
	}
}
