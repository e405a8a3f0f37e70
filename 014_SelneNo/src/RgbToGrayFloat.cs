/*
 * Writes one float per 3-byte pixel, the sum of the bytes weighted 0.2126, 0.7152 and 0.0722; e.g.
 * 255,255,255 gives about 255.
 */
using System;

internal sealed class RgbToGrayFloat:RowConverterBase
{
    protected override void ConvertScanlines(byte[] source,int sourceIndex,int sourceLength,int width,int height,byte[] target,int targetIndex,int targetStride)
    {
        int targetPosition,sourcePosition;byte[] bytes;
        for(int row=0;row<height;row++)
        {
            int rowStart=sourceIndex+this.SourceStride*row;targetPosition=row*targetStride+targetIndex;sourcePosition=rowStart;
            for(int column=0;column<width;column++)
            {
                byte red=source[sourcePosition++],green=source[sourcePosition++],blue=source[sourcePosition++];float gray=(0.2126f*red)+(0.7152f*green)+(0.0722f*blue);
                // BitConverter.GetBytes gives 4 bytes in platform byte order, so each pixel takes
                // 4 target bytes.
                bytes=BitConverter.GetBytes(gray);
                Buffer.BlockCopy(bytes,0,target,targetPosition,bytes.Length);
                targetPosition+=bytes.Length;}
        }
    }
}
