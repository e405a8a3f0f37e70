/*
 * Packs a row-major grid into one bit per cell and back, padding each row to a multiple of 32 bits
 * and storing rows so the last row comes first. Both packers take row width and total size from
 * RoundUpTo32Bits and GetByteCount, and the unpacker reads that same size from the end of its
 * input.
 */
using System;

namespace Aspose.Drawing.Internal
{
	internal static class BitSliceCodec
	{
		public static byte[] SliceIntsToBytes(int[] values, int bitsPerRow, int rowCount)
		{
			int row;
			int column;
			int paddedBits = BitSliceCodec.RoundUpTo32Bits(bitsPerRow);
			int index;

			byte[] result = new byte[BitSliceCodec.GetByteCount(bitsPerRow, rowCount)];
			// Reused for every row: each row overwrites only the first bitsPerRow entries, so the
			// padding entries stay false.
			bool[] bits = new bool[paddedBits];
			for (row = 0; row < rowCount; row++)
			{
				int rowStart = row * bitsPerRow;
				column = 0;
				index = 0;
				while (column < bitsPerRow)
				{
					// A cell is true only when its high byte is zero. The shift keeps the sign, so
					// 0x00FFFFFF gives 0 and true, while 0xFF000000 gives -1 and false.
					bits[index] = values[rowStart + column] >> 24 == 0;
					column++;
					index++;
				}
				// Rows are stored bottom-up. With 10 bits and 3 rows, each row takes 4 bytes, row
				// 0 lands at offset 8 and row 2 at offset 0.
				int offset = (rowCount - row - 1) * paddedBits / 8;
				Array.Copy(BitArrayHelper.d(bits, true), 0, result, offset, paddedBits / 8);
			}
			return result;
		}

		public static bool[] UnsliceBytesToBools(byte[] data, int bitsPerRow, int rowCount)
		{
			int length = BitSliceCodec.RoundUpTo32Bits(bitsPerRow) * rowCount / 8;
			// Only the last length bytes of data are used, and data must hold at least that many.
			int start = data.Length - length;
			var slice = new byte[length];
			Array.Copy(data, start, slice, 0, length);
			return BitArrayHelper.d(BitArrayHelper.kke(BitArrayHelper.d(BitArrayHelper.d(slice), rowCount, bitsPerRow)));
		}

		public static byte[] SliceBoolsToBytes(bool[] values, int bitsPerRow, int rowCount)
		{
			int row;
			int column;
			int paddedBits = BitSliceCodec.RoundUpTo32Bits(bitsPerRow);
			int index;

			byte[] result = new byte[BitSliceCodec.GetByteCount(bitsPerRow, rowCount)];
			for (row = 0; row < rowCount; row++)
			{
				bool[] bits;
				int rowStart = row * bitsPerRow;
				bits = new bool[paddedBits];
				column = 0;
				index = 0;
				while (column < bitsPerRow)
				{
					bits[index] = values[rowStart + column];
					column++;
					index++;
				}
				int offset = (rowCount - row - 1) * paddedBits / 8;
				Array.Copy(BitArrayHelper.d(bits, true), 0, result, offset, paddedBits / 8);
			}
			return result;
		}

		public static int GetByteCount(int bitsPerRow, int rowCount)
		{
			return BitSliceCodec.RoundUpTo32Bits(bitsPerRow) * rowCount / 8;
		}

		public static int RoundUpTo32Bits(int bits)
		{
			// Steps up one bit at a time until the value divides by 32, so 10 becomes 32 while 32
			// and 0 stay as they are.
			if (bits % 32 != 0)
			{
				return BitSliceCodec.RoundUpTo32Bits(bits + 1);
			}
			return bits;
		}
	}
}
