/*
 * Turns each 4-byte float into an RGBA pixel with three equal gray bytes followed by an alpha
 * byte.
 */
using System;

internal sealed class FloatAlphaToRgba:RowConverterBase
{
    protected override void ConvertScanlines(byte[] source,int sourceIndex,int sourceLength,int width,int height,byte[] target,int targetIndex,int targetStride)
    {
        int targetPosition;double level;
        for(int row=0;row<height;row++)
        {
            int rowStart=sourceIndex+this.SourceStride*row;targetPosition=row*targetStride+targetIndex;byte gray;
            for(int column=0;column<width;column++)
            {
                int sourcePosition=column*4+rowStart;
                float value=BitConverter.ToSingle(source,sourcePosition);
                // Alpha is value/255 capped at 1; e.g. 127.5 gives alpha 0.5, gray 0 and an alpha
                // byte of 127.
                level=(value/255.0);double alpha=Math.Min(1.0,level);
                // Near alpha 1 the divisor 1-alpha approaches zero, so gray is set to 0 instead of
                // dividing.
                if(Math.Abs(alpha-1.0)<0.001){level=0.0;}
                else{level=(level-alpha)/(1.0-alpha);}
                gray=(byte)Math.Max(0,Math.Min(255,(255.0*level)));
                target[targetPosition++]=gray;target[targetPosition++]=gray;target[targetPosition++]=gray;
                target[targetPosition++]=(byte)Math.Max(0,Math.Min(255,(255.0*alpha)));
            }
        }
    }
}
