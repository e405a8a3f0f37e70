/*
 * Converts rows of 4-byte pixels, ordered blue, green, red and an ignored fourth byte, into one
 * 32-bit float gray value per pixel, computed as a weighted sum of the three channels.
 */
using System;

internal sealed class BgrGrayFloatConverter : ChannelConverterBase
{
    public BgrGrayFloatConverter()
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
                byte blue = source[sourceIndex++];
                
                byte green = source[sourceIndex++];
                
                byte red = source[sourceIndex++];
                
                // The fourth byte is skipped, so each pixel consumes 4 source bytes.
                sourceIndex++;
                
                float gray = 0.2126f * (float)red + 0.7152f * (float)green + 0.0722f * (float)blue;
                // GetBytes gives the float's 4 bytes in machine byte order, so each destination
                // row takes 4 * width bytes.
                valueBytes = BitConverter.GetBytes(gray);
                Buffer.BlockCopy(valueBytes, 0, destination, destinationIndex, valueBytes.Length);
                destinationIndex += valueBytes.Length;
                column++;
            }
            
            row++;
        }
    }
}
