/*
 * Converts YCbCr pixels to three- or four-byte RGB or BGR using the shared fixed-point tables in
 * ColorConverterBase. InitializeTables passes TargetFormat to SetPixelDataFormat, which records
 * the channel positions, pixel size and alpha flag that ConvertRow reads. Calling
 * SetPixelDataFormat later changes the layout of the rows converted after it.
 */
using SelneNo;
internal sealed partial class PixelDataFormatConverter : ColorConverterBase
{
	public PixelDataFormat GetPixelDataFormat()
	{
		var converter = this;
		var format = converter.pixelDataFormat;
		return format;
	}
	public void SetPixelDataFormat(PixelDataFormat format)
	{
		this.ApplyPixelDataFormat(format);
	}
	protected sealed override void ConvertRow(byte[] source, int sourceOffset, int startBit, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
	{
		int srcIndex, destIndex, row, limitOffset;
		byte[] limitTable;
		int x;
		byte luma, cb, cr;
		var alphaIndex = this.alphaPosition;
		var redIndex = this.redPosition;
		var greenIndex = this.greenPosition;
		var blueIndex = this.bluePosition;
		limitOffset = RangeLimit.SampleRangeLimitOffset;
		limitTable = RangeLimit.Table;
		for (row = 0; row < rows; row++)
		{
			// The source always advances three bytes per pixel, and each row starts at its own
			// stride.
			srcIndex = sourceOffset + this.SourceStride * row;
			destIndex = destinationOffset + destinationStride * row;
			for (x = 0; x < width; x++)
			{
				luma = source[srcIndex++];
				cb = source[srcIndex++];
				cr = source[srcIndex++];
				destination[destIndex + redIndex] = limitTable[limitOffset + luma + ColorConverterBase.CrToRed[cr]];
				// Only green needs the 16-bit shift, because its two fixed-point terms are summed
				// first.
				destination[destIndex + greenIndex] = limitTable[limitOffset + luma + ((ColorConverterBase.CbToGreen[cb] + ColorConverterBase.CrToGreen[cr]) >> 16)];
				destination[destIndex + blueIndex] = limitTable[limitOffset + luma + ColorConverterBase.CbToBlue[cb]];
				if (this.hasAlpha)
				{
					// A fourth channel is set opaque. With three channels, nothing is written at
					// position 3.
					destination[destIndex + alphaIndex] = byte.MaxValue;
				}

				// The destination advances by the target channel count.
				destIndex += this.pixelSize;
			}
		}
	}

	protected sealed override void InitializeTables()
	{
		base.InitializeTables();
		this.SetPixelDataFormat(this.TargetFormat);
	}
	private void ApplyPixelDataFormat(PixelDataFormat format)
	{
		this.pixelDataFormat = format;
		var position = -1;
		var step = 1;
		// Positions start one before the first channel and then step. RGB gives red 0, green 1 and
		// blue 2. Bgr starts at 3 and steps down, giving red 2, green 1 and blue 0.
		if (format.PixelFormat == PixelFormat.Bgr)
		{
			position = 3;
			step = -1;
		}

		// Alpha is placed at byte 3 in both orders.
		this.alphaPosition = 3;
		this.redPosition = position = position + step;
		this.greenPosition = position = position + step;
		this.bluePosition = position = position + step;
		this.hasAlpha = format.ChannelsCount == 4;
		this.pixelSize = format.ChannelsCount;
	}
}
