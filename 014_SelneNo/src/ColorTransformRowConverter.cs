/// <summary>
/// Converts rows of four-channel pixels through ColorTransformer, which fills three floats from
/// four. Each source byte enters as (255 - b) / 255, and the three results are scaled back to
/// bytes. They are written in RGB order, or reversed for a Bgr target. A fourth target channel is
/// set to an opaque 255.
/// </summary>
internal sealed class ColorTransformRowConverter : CachedColorTransform
{
	protected sealed override void ConvertScanline(byte[] source, int sourceOffset, int startBit, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
	{
		// The buffers are allocated once per call and reused for every pixel.
		float[] inputBuffer = new float[4];
		float[] outputBuffer = new float[3];
		var input = inputBuffer;
		var output = outputBuffer;
		int srcRowStart, destRowStart, row, srcIndex, x, targetChannels;
		var sourceChannels = this.SourceFormat.ChannelsCount;
		targetChannels = this.TargetFormat.ChannelsCount;
		srcRowStart = sourceOffset;
		destRowStart = destinationOffset;
		var isBgr = this.TargetFormat.PixelFormat == SelneNo.PixelFormat.Bgr;
		var hasAlpha = targetChannels == 4;
		for (row = 0; row < rows; row++)
		{
			srcIndex = srcRowStart;
			var destIndex = destRowStart;
			for (x = 0; x < width; x++)
			{
				// A byte of 0 becomes 1.0 and a byte of 255 becomes 0.0.
				input[0] = (255 - source[srcIndex]) / 255F;
				input[1] = (255 - source[srcIndex + 1]) / 255F;
				input[2] = (255 - source[srcIndex + 2]) / 255F;
				input[3] = (255 - source[srcIndex + 3]) / 255F;
				ColorTransformer.Invoke(input, output);
				if (isBgr)
				{
					destination[destIndex] = (byte)(output[2] * 255F);
					destination[destIndex + 1] = (byte)(output[1] * 255F);
					destination[destIndex + 2] = (byte)(output[0] * 255F);
				}
				else
				{
					destination[destIndex] = (byte)(output[0] * 255F);
					destination[destIndex + 1] = (byte)(output[1] * 255F);
					destination[destIndex + 2] = (byte)(output[2] * 255F);
				}

				if (hasAlpha)
				{
					destination[destIndex + 3] = byte.MaxValue;
				}

				// Source and destination each advance by their own channel count, so source
				// channels beyond the fourth are skipped.
				srcIndex += sourceChannels;
				destIndex += targetChannels;
			}

			// Rows advance by their strides rather than by width times channels, which skips any
			// row padding.
			srcRowStart += this.SourceStride;
			destRowStart += destinationStride;
		}
	}
}
