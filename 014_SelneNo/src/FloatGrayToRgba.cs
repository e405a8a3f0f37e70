/*
 * Expands each 4-byte float into an opaque RGBA pixel whose three color bytes repeat the float
 * cast to byte.
 */
using System;

internal sealed class FloatGrayToRgba : RowConverterBase
{
    protected override void ConvertScanlines(byte[] source, int sourceIndex, int sourceLength, int width, int height, byte[] target, int targetIndex, int targetStride)
    {
        int targetPosition,sourcePosition;
        for(int row=0;row<height;row++){
            sourcePosition=sourceIndex+this.SourceStride*row;targetPosition=row*targetStride+targetIndex;
            for(int column=0;column<width;column++){
                // The cast truncates the fraction; e.g. 200.7 becomes 200, giving 200,200,200,255.
                byte gray=(byte)BitConverter.ToSingle(source,sourcePosition);
                target[targetPosition++]=gray;
                target[targetPosition++]=gray;
                target[targetPosition++]=gray;
                target[targetPosition++]=255;
                sourcePosition+=4;}}
    }
}
