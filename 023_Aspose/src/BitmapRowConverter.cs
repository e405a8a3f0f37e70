/*
 * Extracts a sub-region from pixel data stored in full-width rows. RepackRows compacts rows in
 * place when the region is narrower than the source, and GetContiguousBytes copies the region's
 * rows into a new array or returns the whole data when the region covers it.
 */
using System.Collections.Generic;

internal static class BitmapRowConverter
{
	public static void RepackRows(IList<byte> data, ImageRegion column_layout, CallContext matrix_layout, BufferWiper original_blob_info)
	{
		// Rows already span the full source width, so nothing moves.
		if (column_layout.c() >= original_blob_info.u)
		{
			return;
		}
		int bitsPerPixel = matrix_layout.d().iky();
		int firstByte = column_layout.n() * bitsPerPixel / 8;
		int rowLength = (column_layout.b() * bitsPerPixel - 1) / 8 - firstByte + 1;
		byte[] buffer = new byte[rowLength];
		int sourceStride = data.Count / (int)original_blob_info.g;
		// Row 0 already sits at offset 0, so compaction starts at row 1; row i moves from i times
		// the source stride to i times rowLength.
		for (int i = 1; i < column_layout.t(); i++)
		{
			int sourceIndex = i * sourceStride;
			int targetIndex = i * rowLength;
			// Copies directly when the target range ends before the source row begins; otherwise
			// the row goes through buffer so overlapping bytes are not overwritten mid-copy.
			if (targetIndex + rowLength <= sourceIndex)
			{
				IntArrayChunker.B(data, sourceIndex, data, targetIndex, rowLength);
			}
			else
			{
				IntArrayChunker.B(data, sourceIndex, buffer, 0L, rowLength);
				IntArrayChunker.B(buffer, 0L, data, targetIndex, rowLength);
			}
		}
	}

	public static byte[] GetContiguousBytes(IList<byte> data, ImageRegion to, CallContext tm, BufferWiper original_blob_info)
	{
		if (to.c() < original_blob_info.u || to.t() < original_blob_info.g)
		{
			int bitsPerPixel = tm.d().iky();
			byte[] array = AllocationFactory.Get(AllocationMode.ExactMaxAllowed).VViFv<byte>((long)(to.c() * to.t() * bitsPerPixel / 8));
			if (to.c() == original_blob_info.u)
			{
				// Equal width makes the region's rows adjacent, so one copy from row B() suffices.
				IntArrayChunker.B(data, to.B() * original_blob_info.u * bitsPerPixel / 8, array, 0L, array.Length);
			}
			else
			{
				int rowLength = to.c() * bitsPerPixel / 8;
				for (int row = to.B(), end = to.m(); row < end; row++)
				{
					// With source width 100, 8 bits per pixel and n() of 10, row 5 starts at byte
					// 510.
					IntArrayChunker.B(data, (row * original_blob_info.u + to.n()) * bitsPerPixel / 8, array, (row - to.B()) * rowLength, rowLength);
				}
			}
			return array;
		}
		if (data is byte[])
		{
			// Returned without copying, so the caller shares the input array.
			return data as byte[];
		}
		byte[] array2 = AllocationFactory.Get(AllocationMode.ExactMaxAllowed).VViFv<byte>((long)data.Count);
		IntArrayChunker.n(data, array2, array2.Length);
		return array2;
	}
}
