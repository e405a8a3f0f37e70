/// <summary>
/// Unpacks each little-endian 16-bit pixel into RGBA: bits 10-14, 5-9 and 0-4 become the first
/// three bytes, each scaled by 255/31 (8.2258...) and rounded, and alpha is 255; e.g. 0x7FFF gives
/// 255,255,255,255.
/// </summary>
internal sealed class Rgb555ToRgba:RowConverterBase
{
    protected override void ConvertScanlines(byte[] source,int sourceIndex,int sourceLength,int width,int height,byte[] target,int targetIndex,int targetStride)
    {
        int targetPosition,offset;
        for(int row=0;row<height;row++){
            int rowStart=sourceIndex+this.SourceStride*row;targetPosition=row*targetStride+targetIndex;offset=0;
            for(int column=0;column<width;column++){
                int packed=(source[rowStart+offset]|source[rowStart+offset+1]<<8);
                byte first=(byte)(((packed&0x7C00)>>10)*8.225806451612904+0.5),second=(byte)(((packed&0x03E0)>>5)*8.225806451612904+0.5),third=(byte)(((packed&0x001F))*8.225806451612904+0.5);
                target[targetPosition++]=first;target[targetPosition++]=second;target[targetPosition++]=third;target[targetPosition++]=255;
                offset+=2;
            }
        }
    }
}
