/*
 * Converts 4-byte pixels, read as red, green, blue and a skipped fourth byte, into one 32-bit
 * float luma value each, computed as a weighted sum of the three channels.
 */
using System;

internal sealed class LumaFloatConverter : ChannelConverterBase
{
    public LumaFloatConverter()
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
                
                sourceIndex++;
                
                // The float result is not rounded, so pure blue 255 gives about 18.41.
                float luma = 0.2126f * (float)red + 0.7152f * (float)green + 0.0722f * (float)blue;
                // Each value takes 4 destination bytes in machine byte order, so a destination row
                // needs 4 * width bytes.
                valueBytes = BitConverter.GetBytes(luma);
                Buffer.BlockCopy(valueBytes, 0, destination, destinationIndex, valueBytes.Length);
                destinationIndex += valueBytes.Length;
                column++;
            }
            
            row++;
        }
    }
}
