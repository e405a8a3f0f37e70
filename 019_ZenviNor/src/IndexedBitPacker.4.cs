/// <summary>
/// Packs converted indexes from several source bytes into destination bytes.
/// </summary>
internal sealed class IndexedBitPacker : PaletteDitheringConverter
{
	private byte _deviceBufferByte;

	/// <summary>
	/// Initializes a new instance of the <see cref="IndexedBitPacker" /> class.
	/// </summary>
	public IndexedBitPacker()
	{
	}

	/// <summary>
	/// Converts the pixels to the destination buffer.
	/// </summary>
	/// <param name="buffer">The buffer.</param>
	/// <param name="startOffset">The start offset.</param>
	/// <param name="bitOffset">The bit offset.</param>
	/// <param name="width">The width.</param>
	/// <param name="height">The height.</param>
	/// <param name="destination">The destination.</param>
	/// <param name="destinationStartOffset">The destination start offset.</param>
	/// <param name="destinationStride">The destination stride.</param>
	protected override void ConvertPixels(byte[] buffer, int startOffset, int bitOffset, int width, int height, byte[] destination, int destinationStartOffset, int destinationStride)
	{
		int bitsPerPixel = this.BitsPerPixel;
		int bufferWidth = width * bitsPerPixel;
		int numCharsPerRow = (bitOffset + bufferWidth - 1) / 8;
		int startIdx = bitOffset / 8;
		int byteCount = numCharsPerRow - startIdx + 1;
		// ratio is the number of source bytes folded into one destination byte. For example, 8
		// bits in and 4 bits out gives 2, and each byte is shifted by 4.
		int ratio = bitsPerPixel / this.TargetBitsPerPixel;
		int alignWidth = ratio * 8;
		int shiftStep = 8 / ratio;
		// This is the starting slot inside the current destination byte when the row begins
		// mid-group.
		int numWhole = bitOffset % alignWidth / 8;
		int rightAlignOffset = (this.Bounds.Right * bitsPerPixel - 1) / 8;
		// A partial last byte is flushed when the row reaches the right edge of the bounds or
		// another row follows.
		bool hasMaxOffset = numCharsPerRow == rightAlignOffset;

		int nRow = 0;
		while (nRow < height)
		{
			int nOffset = startOffset + this.SourceStride * nRow;
			int nDest = nRow * destinationStride + destinationStartOffset;
			int nX = numWhole;
			int nCount = 0;
			while (nCount < byteCount)
			{
				// For fill partial bits we need to save data
				byte value = buffer[nOffset++];
				// Each expanded byte is shifted into slot nX. Earlier slots are kept in
				// _deviceBufferByte across calls.
				byte part = (byte)(this.ExpandTable[value] >> shiftStep * nX);
				this._deviceBufferByte |= part;
				nX = nX + 1;
				// A destination byte is written only after ratio source bytes have filled it.
				if (nX == ratio)
				{
					nX = 0;
					destination[nDest++] = this._deviceBufferByte;
					this._deviceBufferByte = 0;
				}

				nCount = nCount + 1;
			}

			// Fill partial bits
			if ((hasMaxOffset || nRow < height - 1) && nX > 0)
			{
				destination[nDest] = this._deviceBufferByte;
				this._deviceBufferByte = 0;
			}

			nRow = nRow + 1;
		}
	}
}
