/*
 * Converts packed samples of N bits one byte at a time. BuildLookupTable precomputes the output
 * byte for all 256 input bytes, and ApplyLookupTable then maps each source byte through that
 * table, row by row.
 */
using System;

internal class LookupTableTransform : PixelConverter4 {

	private Byte[] table;

	public LookupTableTransform() {
	}

	protected override void BuildLookupTable() {
	// T and K must both be set, even when the WhiteIsZero path uses neither.
	if (this.T == null) {
		throw new ArgumentNullException(ResourceCache.Lookup(596720182));
	}

	if (this.K == null) {
		throw new ArgumentNullException(ResourceCache.Lookup(596720162));
	}

	this.table = new Byte[256];
	Int32 levels = (Int32)Math.Pow(2d, this.N);
	Int32 mask = levels - 1;
	Int32 samplesPerByte = 8 / this.N;
	byte[] grayMap = null;

	if (this.I == t8.WhiteIsZero) {
		grayMap = d(this.V, this.e, this.e, levels, levels);

		for (Int32 value = 0; value < 256; value++) {
			// Samples are taken from the high bits down. With N = 2 the shifts go 6, 4, 2, 0, so
			// 0xE4 yields indices 3, 2, 1, 0, each replaced and put back at its own shift.
			Int32 shift = 8 - this.N;
			Byte mapped = 0x00;

			for (Int32 sample = 0; sample < samplesPerByte; sample++) {
				Int32 index = (value >> shift) & mask;
				Int32 result = grayMap[index];
				mapped |= (Byte)(result << shift);
				shift -= this.N;
			}

			this.table[value] = mapped;
		}
	} else {
		Int32[] colors = PixelConverter4.d(this.T, this.N).R0iFd();
		CodecAdapter adapter = new CodecAdapter(this.K);

		for (Int32 value = 0; value < 256; value++) {
			Int32 shift = 8 - this.N;
			Byte mapped = 0x00;

			for (Int32 sample = 0; sample < samplesPerByte; sample++) {
				Int32 index = (value >> shift) & mask;
				Int32 color = colors[index];
				Int32 mappedIndex = adapter.R0iFd(color);

				// An index wider than N bits would not fit its slot, so U is used instead.
				if (mappedIndex > mask) {
					mappedIndex = this.U;
				}

				mapped |= (Byte)(mappedIndex << shift);
				shift -= this.N;
			}

			this.table[value] = mapped;
		}
	}
	}

	protected override void ApplyLookupTable(Byte[] source, Int32 sourceOffset, Int32 bitOffset, Int32 width, Int32 height, Byte[] destination, Int32 destinationOffset, Int32 destinationStride) {
	// Covers only the bytes touched by the bits of width samples. E.g. bitOffset 3, width 10 and N
	// = 1 span bits 3 to 12, which is bytes 0 and 1, so byteCount is 2.
	Int32 lastByte = (bitOffset + (width * this.N) - 1) / 8;
	Int32 firstByte = bitOffset / 8;
	Int32 byteCount = lastByte - firstByte + 1;

	for (Int32 row = 0; row < height; row++) {
		Int32 sourceRow = sourceOffset + (this.u * row);
		Int32 destinationRow = (row * destinationStride) + destinationOffset;

		for (Int32 i = 0; i < byteCount; i++) {
			Byte mapped = this.table[source[sourceRow + i]];
			destination[destinationRow + i] = mapped;
		}
	}
	}
}
