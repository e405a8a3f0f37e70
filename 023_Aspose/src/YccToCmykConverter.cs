/// <summary>
/// Converts rows of three-byte YCbCr pixels to four-byte CMYK pixels. It goes through RGB with
/// unclamped standard coefficients, then removes the shared black from cyan, magenta and yellow.
/// Each output byte is inverted, with 255 meaning no ink, and clamped to 0 to 255.
/// </summary>
internal sealed class YccToCmykConverter : ConverterBase {
	public YccToCmykConverter() : base(){
	}

	protected override void ConvertPixels(byte[] source, int sourceOffset, int sourceLength, int width, int height,
		byte[] destination, int destinationOffset, int destinationStride){
		{
			float black;
			int
				destinationIndex,
				sourceIndex;
			for(int row = 0;row < height;row++){
				// Source rows start u bytes apart; destination rows are destinationStride apart.
				sourceIndex = sourceOffset + this.u * row;
				destinationIndex = destinationOffset + destinationStride * row;
				{
					float cyan, magenta, yellow;
					for(int column = 0;column < width;column++){
						byte luma = source[sourceIndex++];
						short cb = source[sourceIndex++];
						short cr = source[sourceIndex++];
						float red = (float)(luma + 1.402 * (cr - 128));
						float green = (float)(luma - 0.34414 * (cb - 128) -
												 0.71414 * (cr - 128));
						float blue = (float)(luma + 1.772 * (cb - 128));
						// RGB may leave the 0 to 255 range here, so these ratios can fall outside
						// 0 to 1; the final clamp absorbs that.
						cyan = 1f - red / 255;
						magenta = 1f - green / 255;
						yellow = 1f - blue / 255;
						black = System.Math.Min(
							System.Math.Min(System.Math.Min(1, cyan), magenta),
							yellow);
						// Pure black leaves no cyan, magenta or yellow.
						if(System.Math.Abs(black - 1) < 0.001){
							yellow = magenta = cyan = 0;
						} else{
							// Mid grey, luma 128 with cb and cr 128, gives 0.498 for all three, so
							// these become 0 and every output byte is 128.
							cyan = (cyan - black) / (1 - black);
							magenta = (magenta - black) / (1 - black);
							yellow = (yellow - black) / (1 - black);
						}

						// Make sure that result is positive.
						destination[destinationIndex++] = (byte)System.Math.Max(0,
							System.Math.Min(255, 255 * (1 - cyan) * (1 - black)));
						destination[destinationIndex++] = (byte)System.Math.Max(0,
							System.Math.Min(255, 255 * (1 - magenta) * (1 - black)));
						destination[destinationIndex++] = (byte)System.Math.Max(0,
							System.Math.Min(255, 255 * (1 - yellow) * (1 - black)));
						destination[destinationIndex++] = (byte)System.Math.Max(0,
							System.Math.Min(255, 255 * (1 - black)));
					}
				}
			}
		}
	}
}
