/*
 * Converts rows of 4-byte pixels, read as red, green, blue and a skipped fourth byte, into 4-byte
 * cyan, magenta, yellow and black pixels. Each channel is inverted to 1 - value/255, and black is
 * the smallest of the three. The colour channels are then rescaled by the remaining 1 - black
 * range, and all four are scaled to 0..255.
 */
using System;

internal sealed class RgbToCmykConverter2 : ChannelConverterBase
{
    public RgbToCmykConverter2()
    {
    }

    protected override void Convert(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int sourceIndex;
        int destinationIndex;
        double black;
        int row = 0;
        
        while (row < height)
        {
            double cyan;
            double magenta;
            double yellow;
            int column;
            
            int rowStart = sourceOffset + this.SourceRowStride * row;
            destinationIndex = row * destinationStride + destinationOffset;
            sourceIndex = rowStart;
            column = 0;
            
            while (column < width)
            {
                byte red = source[sourceIndex++];
                
                byte green = source[sourceIndex++];
                
                byte blue = source[sourceIndex++];
                
                sourceIndex++;
                cyan = 1.0 - (double)red / 255.0;
                magenta = 1.0 - (double)green / 255.0;
                yellow = 1.0 - (double)blue / 255.0;
                black = Math.Min(Math.Min(Math.Min(1.0, cyan), magenta), yellow);
                // When black is within 0.001 of 1, the colour channels are set to zero, which also
                // avoids dividing by a 1 - black near 0. Pure black input gives 0, 0, 0, 255.
                if (Math.Abs(black - 1.0) < 0.001)
                {
                    magenta = (yellow = (cyan = 0.0));
                }
                else
                {
                    cyan = (cyan - black) / (1.0 - black);
                    magenta = (magenta - black) / (1.0 - black);
                    yellow = (yellow - black) / (1.0 - black);
                }
                
                // Example: red 255, green 0, blue 0 gives black 0 and output 0, 255, 255, 0, while
                // white gives all zeros. The clamp keeps the cast in range, and the cast truncates
                // fractions.
                destination[destinationIndex++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * cyan));
                destination[destinationIndex++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * magenta));
                destination[destinationIndex++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * yellow));
                destination[destinationIndex++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * black));
                column++;
            }
            
            row++;
        }
    }
}
