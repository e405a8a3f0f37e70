/*
 * Converts rows of 3-byte pixels, read in red, green, blue order, into one 32-bit float gray value
 * per pixel, computed as a weighted sum of the channels.
 */
using System;

internal sealed class GrayFloatConverter : ChannelConverterBase
{
    public GrayFloatConverter()
    {
    }

    protected override void Convert(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int sourceIndex;
        int row = 0;
        
        while (row < height)
        {
            int destinationIndex;
            byte[] valueBytes;
            
            int rowStart = sourceOffset + this.SourceRowStride * row;
            destinationIndex = row * destinationStride + destinationOffset;
            sourceIndex = rowStart;
            int column = 0;
            
            while (column < width)
            {
                byte red = source[sourceIndex++];
                
                byte green = source[sourceIndex++];
                
                byte blue = source[sourceIndex++];
                
                // The weights add up to 1, so black gives 0 and white gives about 255. Pure red
                // 255 alone gives about 54.2.
                float gray = 0.2126f * (float)red + 0.7152f * (float)green + 0.0722f * (float)blue;
                // The float's 4 bytes are copied in machine byte order, so each destination row
                // uses 4 * width bytes.
                valueBytes = BitConverter.GetBytes(gray);
                Buffer.BlockCopy(valueBytes, 0, destination, destinationIndex, valueBytes.Length);
                destinationIndex += valueBytes.Length;
                column++;
            }
            
            row++;
        }
    }
}
