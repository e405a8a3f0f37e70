using System;

/// <summary>
/// Converts YCbCr pixels to packed indexes of the target palette.
/// </summary>
internal sealed class PaletteDitherConverter : LookupConverterBase
{
	private byte _currentByte;
	private ColorIndexFinder _colorFinder;
	private int _maxIndex;
	private int _startShift;

	/// <summary>
	/// Initializes a new instance of the <see cref="PaletteDitherConverter"/> class.
	/// </summary>
	public PaletteDitherConverter()
	{
	}

	/// <inheritdoc />
	protected override void ConvertPixels(byte[] buffer, int startOffset, int bitOffset, int width, int height, byte[] destination, int destinationStartOffset, int destinationStride)
	{
		// This is the starting bit shift for the first pixel in its output byte. For example, with
		// 2 pixels per byte, 4 bits out and a bitOffset that lands on pixel 1, the shift is 0.
		int rowOffset = (this.PixelsPerByte - bitOffset / this.InputBitsPerPixel % this.PixelsPerByte - 1) * this.OutputBitsPerPixel;
		this.ConvertRowsWithPalette(buffer, startOffset, bitOffset, width, height, destination, destinationStartOffset, destinationStride, rowOffset);
	}

	/// <inheritdoc />
	protected override void Initialize()
	{
		base.Initialize();
		// Indexed output of 8 bits or fewer needs a palette to search.
		if (this.OutputBitsPerPixel <= 8 && this.OutputPalette == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(1778731148));
		}

		this._colorFinder = new ColorIndexFinder(this.OutputPalette);
		int colorsCount = (int)Math.Pow(2, this.OutputBitsPerPixel);
		// For example, 4 output bits give 16 colours, so the largest index is 15.
		this._maxIndex = colorsCount - 1;
		this._startShift = 8 - this.OutputBitsPerPixel;
	}

	/// <summary>
	/// Converts the rows to packed palette indexes.
	/// </summary>
	/// <param name="buffer">The buffer.</param>
	/// <param name="startOffset">The start offset.</param>
	/// <param name="bitOffset">The bit offset.</param>
	/// <param name="width">The width.</param>
	/// <param name="height">The height.</param>
	/// <param name="destination">The destination.</param>
	/// <param name="destinationStartOffset">The destination start offset.</param>
	/// <param name="destinationStride">The destination stride.</param>
	/// <param name="rowOffset">The initial shift of each row.</param>
	protected void ConvertRowsWithPalette(byte[] buffer, int startOffset, int bitOffset, int width, int height, byte[] destination, int destinationStartOffset, int destinationStride, int rowOffset)
	{
		int y = 0;
		while (y < height)
		{
			int nOffset = startOffset + this.RowStride * y;
			int nDest = y * destinationStride + destinationStartOffset;
			int currShift = rowOffset;
			int clampOffset = LookupTables.GetClampOffset();
			byte[] clampTable = LookupTables.GetClampTable();
			int x = 0;
			while (x < width)
			{
				byte lum = buffer[nOffset++];
				byte cb = buffer[nOffset++];
				byte cr = buffer[nOffset++];
				// YCbCr is converted to RGB through the shared tables. The clamp table keeps every
				// sum within 0..255.
				int red = clampTable[clampOffset + lum + LookupConverterBase.CrToRed[cr]];
				int green = clampTable[clampOffset + lum + BitMath.ShiftRight(LookupConverterBase.CbToGreen[cb] + LookupConverterBase.CrToGreen[cr], 16)];
				int blue = clampTable[clampOffset + lum + LookupConverterBase.CbToBlue[cb]];
				// -16777216 is 0xFF000000, an opaque alpha.
				int argb = -16777216 | red << 16 | green << 8 | blue;
				int index = this._colorFinder.GetNearestColorIndex(argb);
				// Indices too large for OutputBitsPerPixel are replaced by FallbackIndex.
				if (index > this._maxIndex)
				{
					index = this.FallbackIndex;
				}

				this._currentByte |= (byte)(index << currShift);
				currShift -= this.OutputBitsPerPixel;
				// A byte is flushed when it is full or at the last pixel of the row, so each row
				// starts on a byte boundary.
				if (currShift < 0 || x + 1 == width)
				{
					currShift = this._startShift;
					destination[nDest++] = this._currentByte;
					this._currentByte = 0;
				}

				x++;
			}

			y++;
		}
	}

	/// <summary>
	/// Converts the tiles to packed palette indexes.
	/// </summary>
	/// <param name="boundingRectangle">The bounding rectangle.</param>
	/// <param name="buffer">The two-dimensional input buffer.</param>
	/// <param name="startOffset">The start offset.</param>
	/// <param name="bitOffset">The bit offset.</param>
	/// <param name="width">The width.</param>
	/// <param name="height">The height.</param>
	/// <param name="destination">The destination.</param>
	/// <param name="destinationStartOffset">The destination start offset.</param>
	/// <param name="destinationStride">The destination stride.</param>
	/// <param name="planeStride">The plane stride.</param>
	protected override void ConvertTiles(ZenviNor.Rectangle boundingRectangle, byte[][] buffer, int startOffset, int bitOffset, int width, int height, byte[] destination, int destinationStartOffset, int destinationStride, int planeStride)
	{
		int rowOffset = (this.PixelsPerByte - bitOffset / this.InputBitsPerPixel % this.PixelsPerByte - 1) * this.OutputBitsPerPixel;
		// resultWidth skips from the end of this row's rectangle to its start on the next plane
		// row.
		int resultWidth = planeStride - boundingRectangle.Width;
		int currentOffset = startOffset + boundingRectangle.Left + boundingRectangle.Top * planeStride;
		int clampOffset = LookupTables.GetClampOffset();
		byte[] clampTable = LookupTables.GetClampTable();
		byte[] primary_bytes = buffer[0];
		byte[] secondary_bytes = buffer[1];
		byte[] tertiary_bytes = buffer[2];
		int nDest = 0;
		int maxIndex = this._maxIndex;
		int fallbackIndex = this.FallbackIndex;
		int bitsPerPixel = this.OutputBitsPerPixel;
		// Local copies save field access in the loop. The final partial byte is not written back
		// to the field.
		byte currentByte = this._currentByte;
		int startShift = this._startShift;

		int row = 0;
		while (row < boundingRectangle.Height)
		{
			int currShift = rowOffset;
			nDest = destinationStartOffset + row * destinationStride;
			int x = boundingRectangle.Left;
			while (x < boundingRectangle.Right)
			{
				byte lum = primary_bytes[currentOffset];
				byte cb = secondary_bytes[currentOffset];
				byte cr = tertiary_bytes[currentOffset];
				int lumIndex = clampOffset + lum;
				byte red = clampTable[lumIndex + LookupConverterBase.CrToRed[cr]];
				byte green = clampTable[lumIndex + ((LookupConverterBase.CbToGreen[cb] + LookupConverterBase.CrToGreen[cr]) >> 16)];
				byte blue = clampTable[lumIndex + LookupConverterBase.CbToBlue[cb]];
				int argb = -16777216 | red << 16 | green << 8 | blue;
				int index = this._colorFinder.GetNearestColorIndex(argb);
				if (index > maxIndex)
				{
					index = fallbackIndex;
				}

				currentByte |= (byte)(index << currShift);
				currShift -= bitsPerPixel;
				// The end test is against Right, so it matches the last pixel of the row.
				if (currShift < 0 || x + 1 == boundingRectangle.Right)
				{
					currShift = startShift;
					destination[nDest++] = currentByte;
					currentByte = 0;
				}

				currentOffset++;
				x++;
			}

			currentOffset += resultWidth;
			row++;
		}
	}
}
