/// <summary>
/// Packs each 3-byte pixel into a little-endian 16-bit value: each byte is divided by 255/31 and
/// rounded, the first going to bits 0-4, the second to 5-9, the third to 10-14; e.g. 255,0,0 gives
/// 0x1F,0x00.
/// </summary>
internal sealed class RgbToRgb555:RowConverterBase
{
    protected override void ConvertScanlines(byte[] source,int sourceIndex,int sourceLength,int width,int height,byte[] target,int targetIndex,int targetStride)
    {
        for(int row=0;row<height;row++){
            int rowStart=sourceIndex+this.SourceStride*row,targetPosition=row*targetStride+targetIndex,sourcePosition;
            for(int column=0;column<width;column++){sourcePosition=column*3+rowStart;
	            byte first=source[sourcePosition++],second=source[sourcePosition++],third=source[sourcePosition];
	            int packed=(0x1F&(int)((first/8.225806451612904)+0.5))|((0x1F&(int)((second/8.225806451612904)+0.5))<<5)|((0x1F&(int)((third/8.225806451612904)+0.5))<<10);
	            target[targetPosition++]=(byte)packed;target[targetPosition++]=(byte)((packed&0xFF00)>>8);}}
    }
}
