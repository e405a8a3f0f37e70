internal sealed partial class YccToRgb555Converter:CmykConverterBase
{
    public YccToRgb555Converter()
    {
        // BuildTable reads these weights, so they must be set before it runs.
        redWeight=0.299;greenWeight=0.587;blueWeight=0.114;
        BuildTable();
    }
    protected override void ConvertScanlines(byte[] source,int sourceIndex,int sourceLength,int width,int height,byte[] target,int targetIndex,int targetStride)
    {
        int sourcePosition,red,targetPosition;
        for(int row=0;row<height;row++){
            int rowStart=sourceIndex+this.SourceStride*row;targetPosition=row*targetStride+targetIndex;
            for(int column=0;column<width;column++){sourcePosition=column*3+rowStart;
                byte luma=source[sourcePosition++],blueChroma=source[sourcePosition++],redChroma=source[sourcePosition];
                // Table entries are in units of 1/65536, and >>16 applied to the whole sum gives
                // whole values; luma 128 with both chromas 128 gives 128 on every channel.
                red=this.lookupTable[luma]+this.lookupTable[redChroma+768]>>16;
                int green=this.lookupTable[luma+256]+this.lookupTable[blueChroma+1024]+this.lookupTable[redChroma+1280]>>16;
                int blue=this.lookupTable[luma+512]+this.lookupTable[blueChroma+1536]>>16;
                // Clamping first keeps the 5-bit masks below from wrapping out-of-range results.
                if(red<0) red=0;else if(red>255) red=255;
                if(green<0) green=0;else if(green>255) green=255;
                if(blue<0) blue=0;else if(blue>255) blue=255;
                // Unlike RgbToRgb555, blue lands in bits 0-4 and red in bits 10-14.
                int packed=(0x1F&(int)((blue/8.225806451612904)+0.5))|((0x1F&(int)((green/8.225806451612904)+0.5))<<5)|((0x1F&(int)((red/8.225806451612904)+0.5))<<10);
                target[targetPosition++]=(byte)packed;target[targetPosition++]=(byte)((packed&0xFF00)>>8);}}
    }
    private static int ToFixed(double value)
    {
        // Rounds to 1/65536 units; e.g. 1.402 gives 91881.
        int result=(int)((value*65536)+0.5);
        return result;
    }
    private void BuildTable()
    {
        int i;
        double redFactor=2-2*this.redWeight,greenFromBlue=this.blueWeight*(2-2*this.blueWeight)/this.greenWeight,greenFromRed=this.redWeight*(2-2*this.redWeight)/this.greenWeight,blueFactor=2-2*this.blueWeight;
        // Seven 256-entry sections: three copies of i*65536 for luma, then red-from-redChroma,
        // green-from-blueChroma, green-from-redChroma and blue-from-blueChroma terms centred on
        // 128. E.g. redChroma 255 adds 91881*127, about 178, so luma 100 clamps red to 255.
        this.lookupTable=new int[1792];
        for(i=0;i<256;i++)
        {
            this.lookupTable[i]=65536*i;this.lookupTable[i+256]=65536*i;this.lookupTable[i+512]=65536*i;
            this.lookupTable[i+768]=YccToRgb555Converter.ToFixed(redFactor)*(i-128);this.lookupTable[i+1024]=-YccToRgb555Converter.ToFixed(greenFromBlue)*(i-128);
            this.lookupTable[i+1280]=-YccToRgb555Converter.ToFixed(greenFromRed)*(i-128);this.lookupTable[i+1536]=YccToRgb555Converter.ToFixed(blueFactor)*(i-128);
        }
    }
}
