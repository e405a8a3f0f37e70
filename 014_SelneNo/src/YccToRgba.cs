/*
 * Converts 4-byte pixels into RGBA: each of the first three outputs is 255 minus a luma/chroma
 * formula with chromas offset by 128 (179.456 is 1.402*128), clamped to 0..255, and the fourth
 * byte is copied as alpha; e.g. 255,128,128 gives 0,0,0.
 */
using System;

internal sealed class YccToRgba:RowConverterBase
{
    protected override void ConvertScanlines(byte[] source,int sourceIndex,int sourceLength,int width,int height,byte[] target,int targetIndex,int targetStride)
    {
        int targetPosition,sourcePosition;byte luma,blueChroma,redChroma;
        for(int row=0;row<height;row++)
        {
            int rowStart=sourceIndex+this.SourceStride*row;targetPosition=row*targetStride+targetIndex;sourcePosition=rowStart;
            for(int column=0;column<width;column++)
            {
                luma=source[sourcePosition++];blueChroma=source[sourcePosition++];redChroma=source[sourcePosition++];
                target[targetPosition++]=(byte)Math.Max(0,Math.Min(255,255-(luma+redChroma*1.402-179.456)));
                target[targetPosition++]=(byte)Math.Max(0,Math.Min(255,255-(luma-0.34414*blueChroma-0.71414*redChroma+135.45984)));
                target[targetPosition++]=(byte)Math.Max(0,Math.Min(255,255-(luma+1.7718*blueChroma-226.816)));
                target[targetPosition++]=source[sourcePosition++];}}
    }
}
