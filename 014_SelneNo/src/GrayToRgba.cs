/// <summary>
/// Expands each 1-byte gray pixel into four bytes: the gray value three times, then 255 alpha; e.g.
/// 90 becomes 90,90,90,255. Row starts come from the strides, so row padding is skipped.
/// </summary>
internal sealed class GrayToRgba : RowConverterBase
{
    protected override void ConvertScanlines(byte[] source,int sourceIndex,int sourceLength,int width,int height,byte[] target,int targetIndex,int targetStride)
    {
        int targetPosition,column;
        for(int row=0;row<height;row++){
            int rowStart=sourceIndex+this.SourceStride*row;targetPosition=row*targetStride+targetIndex;
            for(column=0;column<width;column++){
                int sourcePosition=column+rowStart;
                byte gray=source[sourcePosition];
                target[targetPosition++]=gray;
                target[targetPosition++]=gray;
                target[targetPosition++]=gray;
                target[targetPosition++]=255;}}
    }
}
