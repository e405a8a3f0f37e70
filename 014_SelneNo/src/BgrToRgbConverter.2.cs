/// <summary>
/// Copies each row's 3-byte pixels from source to target with the first and third bytes swapped,
/// turning BGR order into RGB, so pixel bytes 10,20,30 become 30,20,10.
/// </summary>
internal sealed class BgrToRgbConverter : RowConverterBase
{
    protected override void ConvertScanlines(byte[] source,int sourceIndex,int sourceLength,int width,int height,byte[] target,int targetIndex,int targetStride)
    {
        int targetPosition,sourcePosition;
        for(int row=0;row<height;row++)
        {
            // Both positions are recomputed from the strides at each row, so any padding past
            // width*3 bytes in either buffer is skipped.
            int rowStart=sourceIndex+this.SourceStride*row;targetPosition=row*targetStride+targetIndex;sourcePosition=rowStart;
            for(int column=0;column<width;column++)
            {
                byte first=source[sourcePosition++];
                byte second=source[sourcePosition++];
                byte third=source[sourcePosition++];
                target[targetPosition++]=third;
                target[targetPosition++]=second;
                target[targetPosition++]=first;}
        }
    }
}
