/// <summary>
/// Converts 4-byte pixels, skipping the fourth byte, to 3 bytes; each output is the sum of three
/// LookupTable entries, one per input byte from a 256-wide section, shifted right 16.
/// </summary>
internal sealed class YccLookupConverter:LookupConverterBase
{
    protected override void ConvertScanlines(byte[] source,int sourceIndex,int sourceLength,int width,int height,byte[] target,int targetIndex,int targetStride)
    {
        for(int row=0;row<height;row++){
            int sourcePosition=sourceIndex+this.SourceStride*row,targetPosition=row*targetStride+targetIndex;
            for(int column=0;column<width;column++){byte first=source[sourcePosition++],second=source[sourcePosition++],third=source[sourcePosition++];sourcePosition++;
                // The shift applies to the whole sum, since + binds tighter than >>.
                target[targetPosition++]=(byte)(this.LookupTable[first]+this.LookupTable[second+256]+this.LookupTable[third+512]>>16);
                target[targetPosition++]=(byte)(this.LookupTable[first+768]+this.LookupTable[second+1024]+this.LookupTable[third+1280]>>16);
                target[targetPosition++]=(byte)(this.LookupTable[first+1280]+this.LookupTable[second+1536]+this.LookupTable[third+1792]>>16);}
        }
    }
}
