/// <summary>
/// Converts three-byte YCbCr pixels to four output bytes. It goes from YCbCr to RGB, then to C, M,
/// Y fractions. The smallest fraction, capped at 1, becomes black and is removed from the other
/// three. Each channel is then written as 255 times one minus its fraction, clamped to 0..255.
/// </summary>
internal sealed class YCbCrToCmykConverter : ColorConverterBase
{
	protected sealed override void ConvertRow(byte[] source, int sourceOffset, int startBit, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
	{
		short cb;
		for (var row = 0; row < rows; row++)
		{
			var destIndex = destinationOffset + destinationStride * row;
			var srcIndex = sourceOffset + this.SourceStride * row;
			for (var x = 0; x < width; x++)
			{
				var luma = source[srcIndex];
				cb = (short)(source[srcIndex + 1] - 128);
				var cr = (short)(source[srcIndex + 2] - 128);
				var red = (float)(luma + (1.402D * cr)); // R
				var green = (float)(luma - (0.34414D * cb) - (0.71414D * cr)); // G
				var blue = (float)(luma + (1.772D * cb)); // B
				var cyan = 1F - (red / 255F);
				var magenta = 1F - (green / 255F);
				var yellow = 1F - (blue / 255F);
				// Only the cap at 1 applies here, so RGB above 255 can make min negative. The
				// final writes are clamped to 0..255.
				var min = System.Math.Min(System.Math.Min(System.Math.Min((float)1, cyan), magenta), yellow);
				// Pure black makes 1 - min zero, and the else branch avoids dividing by it.
				if (System.Math.Abs(min - 1) >= 0.001)
				{
					cyan = (cyan - min) / (1 - min);
					magenta = (magenta - min) / (1 - min);
					yellow = (yellow - min) / (1 - min);
				}
				else
				{
					yellow = 0;
					magenta = 0;
					cyan = 0;
				}

				// White (Y 255, Cb and Cr 128) gives min 0 and four bytes of 255. Black (Y 0)
				// takes the else branch and gives four zeros.
				destination[destIndex++] = (byte)System.Math.Max(0F, System.Math.Min(255F, 255F * (1F - cyan) * (1F - min)));
				destination[destIndex++] = (byte)System.Math.Max(0F, System.Math.Min(255F, 255F * (1F - magenta) * (1F - min)));
				destination[destIndex++] = (byte)System.Math.Max(0F, System.Math.Min(255F, 255F * (1F - yellow) * (1F - min)));
				destination[destIndex++] = (byte)System.Math.Max(0F, System.Math.Min(255F, 255F * (1F - min)));
				// The source moves three bytes per pixel, while the four writes above moved the
				// destination by four.
				srcIndex += 3;
			}
		}
	}
}
