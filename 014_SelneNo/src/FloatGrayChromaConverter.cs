using System;

/// <summary>
/// Walks the whole source array in 4-byte float steps and ignores the index, width, height and
/// stride. Each value becomes luma with both chromas set to the neutral 128.
/// </summary>
internal sealed class FloatGrayChromaConverter:RowConverterBase
{
    protected override void ConvertScanlines(byte[] source,int sourceIndex,int sourceLength,int width,int height,byte[] target,int targetIndex,int targetStride)
    {
        int targetPosition=0;
        // This walk assumes the source array is a whole number of 4-byte floats.
        for(int i=0;i<source.Length;i+=4)
        {
            byte luma=(byte)BitConverter.ToSingle(source,i);
            target[targetPosition]=luma;target[targetPosition+1]=128;target[targetPosition+2]=128;
            targetPosition+=3;
        }
    }
}
