/*
 * Converts rows of 4-byte pixels, read as cyan, magenta, yellow and black, into 3-byte pixels with
 * one output byte per colour channel. Each byte is first mapped to 1 - byte/255, then combined
 * with black as 255 * (1 - channel) * (1 - black). The result is clamped to 0..255 and truncated
 * by the byte cast.
 */
using System;

internal sealed class CmykToRgbConverter2 : ConverterBase
{
    public CmykToRgbConverter2()
    {
    }

    protected override void Convert(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        _ = this.SourceFormat.ChannelsCount;
        
        int sourceIndex;
        int destinationIndex;
        double black;
        int row = 0;
        
        while (row < height)
        {
            int column;
            
            byte cyanByte;
            
            byte magentaByte;
            
            byte yellowByte;
            
            byte blackByte;
            int rowStart = sourceOffset + this.SourceStride * row;
            destinationIndex = row * destinationStride + destinationOffset;
            sourceIndex = rowStart;
            column = 0;
            
            while (column < width)
            {
                cyanByte = source[sourceIndex++];
                
                magentaByte = source[sourceIndex++];
                
                yellowByte = source[sourceIndex++];
                
                blackByte = source[sourceIndex++];
                
                // This inversion is undone by the (1 - x) terms in the output formula, so each
                // output works out to channelByte * blackByte / 255. For example, cyan byte 255
                // with black byte 255 gives 255, and any channel with black byte 0 gives 0.
                double cyan = 1.0 - (double)cyanByte / 255.0;
                
                double magenta = 1.0 - (double)magentaByte / 255.0;
                
                double yellow = 1.0 - (double)yellowByte / 255.0;
                black = 1.0 - (double)blackByte / 255.0;
                destination[destinationIndex++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - cyan) * (1.0 - black)));
                destination[destinationIndex++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - magenta) * (1.0 - black)));
                destination[destinationIndex++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - yellow) * (1.0 - black)));
                column++;
            }
            
            row++;
        }
    }
}
