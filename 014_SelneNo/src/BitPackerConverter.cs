/// <summary>
/// Packs source bytes into output bytes row by row. Each source byte is mapped through the clkw
/// table, shifted by its merge position and ORed into the buvg field, which is written to values
/// and cleared once pixelsInValue bytes have been merged.
/// </summary>
internal sealed class BitPackerConverter : IndexedPaletteEncoder
{
    protected override void ConvertRow(byte[] bytes, int xStart, int startBit, int width, int blockHeight, byte[] values, int offset, int stride)
    {
        int byteOffset;

        // Bit span of the block. With startBit 12, width 5 and bjjk 2, bitsLength is 10, source
        // bytes 1 to 2 are touched, and xByteLength is 2.
        int bitsLength = width * this.bjjk;
        int xFinalBit = (startBit + bitsLength - 1) / 8;
        int xStartBit = startBit / 8;
        int xByteLength = xFinalBit - xStartBit + 1;
        int pixelsInValue = this.bjjk / this.bjjd;
        int lastByteBitEnd = pixelsInValue * 8;
        int pixelsInByte = 8 / pixelsInValue;

        // The starting merge position inside an output byte, which every row of the block reuses.
        int indexX = startBit % lastByteBitEnd / 8;

        int notEmptyBitsEnd = (this.bjiy.Right * this.bjjk - 1) / 8;
        bool isLastSourceByte = xFinalBit == notEmptyBitsEnd;

        for (int indexY = 0; indexY < blockHeight; indexY++)
        {
            int bytesPosition = xStart + this.bjjh * indexY;
            int pixelsPosition = indexY * stride + offset;

            byteOffset = indexX;
            for (int indexByteBits = 0; indexByteBits < xByteLength; indexByteBits++)
            {
                byte sourceByte = bytes[bytesPosition++];
                byte index = (byte)(clkw[sourceByte] >> pixelsInByte * byteOffset);
                
                this.buvg |= index;
                byteOffset++;
            
                bool nextPixelValue = byteOffset == pixelsInValue;
                if (nextPixelValue)
                {
                    byteOffset = 0;
                    values[pixelsPosition++] = this.buvg;
                    this.buvg = 0;
                }
            }
            
            // A partly filled buvg is written at row end only when this block ends at the last
            // byte holding bits below bjiy.Right; otherwise it is left in the field.
            bool lastByte = isLastSourceByte && byteOffset > 0;
            if (lastByte)
            {
                values[pixelsPosition] = this.buvg;
                this.buvg = 0;
            }
        }
    }
}
