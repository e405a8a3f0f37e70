using System;

/// <summary>
/// Reads width 4-byte floats of each row. Each value becomes luma with both chromas set to the
/// neutral 128.
/// </summary>
internal sealed class FloatGrayChromaConverter:RowConverterBase
{
    protected override void ConvertScanlines(byte[] source,int sourceIndex,int sourceLength,int width,int height,byte[] target,int targetIndex,int targetStride)
    {
        for(int row=0;row<height;row++)
        {
            int i=sourceIndex+this.SourceStride*row,targetPosition=row*targetStride+targetIndex;
            for(int column=0;column<width;column++,i+=4)
            {
                byte luma=(byte)BitConverter.ToSingle(source,i);
                target[targetPosition]=luma;target[targetPosition+1]=128;
                target[targetPosition+2]=128;
                targetPosition+=3;
            }
        }
    }
}
