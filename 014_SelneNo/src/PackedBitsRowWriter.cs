internal sealed partial class PackedBitsRowWriter : PaletteDitherConverter
{
	protected sealed override void UnpackIndexedPixels(byte[] source, int sourceOffset, int startBit, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
	{
		int ratio;
		int row;
		int destIndex, i, srcIndex, slot;
		var bitCount = width * this.SourceBitsPerPixel;
		var lastByte = (startBit + bitCount - 1) / 8;
		var firstByte = startBit / 8;
		var byteCount = lastByte - firstByte + 1;
		// Integer division; SourceBitsPerPixel must be at least TargetBitsPerPixel or the step
		// below divides by zero.
		ratio = this.SourceBitsPerPixel / this.TargetBitsPerPixel;
		var groupBits = ratio * 8;
		var shiftStep = 8 / ratio;
		// Which slot of the output byte the first source byte fills.
		var startSlot = (startBit % groupBits) / 8;
		var boundsLastByte = ((this.SourceBounds.Right * this.SourceBitsPerPixel) - 1) / 8;
		var reachesEnd = lastByte == boundsLastByte;
		for (row = 0; row < rows; row++)
		{
			srcIndex = sourceOffset + this.SourceStride * row;
			destIndex = row * destinationStride + destinationOffset;
			slot = startSlot;
			for (i = 0; i < byteCount; i++)
			{
				var value = source[srcIndex++];
				// Each source byte gives one pre-packed fragment, shifted down into its slot.
				var bits = (byte)(PackedBitsTable[value] >> (shiftStep * slot));
				this.pendingByte |= bits;
				slot++;
				if (slot == ratio)
				{
					slot = 0;
					destination[destIndex++] = this.pendingByte;
					this.pendingByte = 0;
				}
			}

			// A partial trailing byte is written when the span reaches the right edge of the
			// source bounds or another row follows. Otherwise it stays pending for the next call.
			if ((reachesEnd || row < rows - 1) && slot > 0)
			{
				destination[destIndex] = this.pendingByte;
				this.pendingByte = 0;
			}
		}
	}
}
