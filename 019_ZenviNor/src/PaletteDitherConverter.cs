/// <summary>
/// Maps each B,G,R pixel, made opaque, to its nearest palette index via packer. Indices above dkge
/// are replaced with atai. The indices are packed most-significant-bit first into eixl, starting at
/// startShift and moving down by BitsPerPixel. A byte is written when the shift goes negative or
/// the row ends, and the shift then resets to unusedBits. For example, with 4 bits per pixel and
/// startShift 4, indices 3 and 5 produce 0x35.
/// </summary>
internal sealed class PaletteDitherConverter : BitPackingTransform
{
	protected sealed override void TransformBlock(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride, int startShift)
	{
		int target;
		for (int row = 0; row < height; row++)
		{
			int rowStart = sourceOffset + TargetStride * row;
			int targetStart = row * destinationStride + destinationOffset;
			int initialShift = startShift;
			int position, column;
			target = targetStart;
			int shift = initialShift;
			int pixelStart = rowStart;
			for (column = 0; column < width; column++)
			{
				position = pixelStart;
				int index;
				byte blue = source[position++];
				byte green = source[position++];
				byte red = source[position];
				int color = -16777216 | red << 16 | green << 8 | blue;
				index = packer.GetNearestColorIndex(color);
				if (index > dkge)
				{
					index = atai;
				}

				byte bits = (byte)(index << shift);
				eixl |= bits;
				shift -= BitsPerPixel;
				if (shift < 0 || column + 1 == width)
				{
					shift = unusedBits;
					destination[target++] = eixl;
					eixl = 0;
				}

				pixelStart += rowBytes;
			}
		}
	}
}
