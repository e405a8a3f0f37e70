/// <summary>
/// Maps pixels whose first three bytes are blue, green and red to the nearest palette index, and
/// packs those indices _destBPP bits at a time, starting each row at startShift. Indices above
/// _maxIndex become _transparentIndex. A byte is written and _currentByte cleared when the shift
/// drops below zero or the row's last pixel is reached. For example, at 4 bpp with _firstShift 4,
/// two pixels fill one byte. The source advances _srcPixelStep bytes per pixel.
/// </summary>
internal sealed class PaletteIndexPacker : DitherBase
{
    private byte _currentByte;

    protected override void PackPaletteIndices(byte[] srcBytes, int srcOffset, int srcBitOffset, int srcWidth,
        int srcHeight, byte[] dstBytes, int dstOffset, int dstStride, int startShift)
    {
        for (int rowIndex = 0; rowIndex < srcHeight; rowIndex++)
        {
            int localSrcChannel;
            int rstRow = srcOffset + this._srcStrideInBytes * rowIndex;
            int dstRow = rowIndex * dstStride + dstOffset;
            int shift = startShift;
            localSrcChannel = rstRow;
            for (int colIndex = 0; colIndex < srcWidth; colIndex++)
            {
                int srcPos = localSrcChannel;
                byte blue = srcBytes[srcPos++];
                byte green = srcBytes[srcPos++];
                byte red = srcBytes[srcPos];
                int argb = unchecked((int)0xFF000000) | (red << 16) | (green << 8) | blue;

                int index = PaletteColorIndexer.GetNearestColorIndex(argb);
                if (index > this._maxIndex)
                    index = this._transparentIndex;

                this._currentByte |= (byte)(index << shift);
                shift -= this._destBPP;
                if (shift < 0 || colIndex + 1 == srcWidth)
                {
                    shift = this._firstShift;
                    dstBytes[dstRow++] = this._currentByte;
                    this._currentByte = 0;
                }
                localSrcChannel += this._srcPixelStep;
            }
        }
    }
}
