/// <summary>
/// Looks up the nearest palette index in comk for each four-byte pixel and packs the indexes into
/// bytes, shifting by ckbj per pixel; a byte is written when it is full or the row ends.
/// </summary>
internal sealed class NearestColorDitherer : DitherBase
{
	protected override void Dither(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride, int startShift)
	{
		for (int i = 0; i < height; i++)
		{
			int rowStart = sourceOffset + ckbn * i;
			int outputIndex = i * destinationStride + destinationOffset;
			int shift = startShift;
			int inputIndex;
			int colorIndex;
			for (int j = 0; j < width; j++)
			{
				inputIndex = j * comn + rowStart;
				byte blue = source[inputIndex++];
				byte green = source[inputIndex++];
				byte red = source[inputIndex++];
				int argb = source[inputIndex] << 24 | red << 16 | green << 8 | blue;
				colorIndex = comk.GetNearestColorIndex(argb);
				if (colorIndex > comj)
				{
					colorIndex = ckbx;
				}
				byte bits = (byte)(colorIndex << shift);
				yne |= bits;
				shift -= ckbj;
				if (shift < 0 || j + 1 == width)
				{
					// Later bytes start at coml, so startShift applies only to each row's first
					// byte; a part-filled last byte keeps zero low bits.
					shift = coml;
					destination[outputIndex++] = yne;
					yne = 0;
				}
			}
		}
	}
}
