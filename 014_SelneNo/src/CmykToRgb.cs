/// <summary>
/// Converts each row's 4-byte pixels to 3-byte pixels. Each source byte is turned into one minus
/// byte/255, and each output is 255 times (1 minus its channel) times (1 minus the fourth), clamped
/// to 0..255.
/// </summary>
internal sealed class CmykToRgb : RowConverterBase
{
    protected override void ConvertScanlines(byte[] source,int sourceIndex,int sourceLength,int width,int height,byte[] target,int targetIndex,int targetStride)
    {
        int sourcePosition,targetPosition;
        for(int row=0;row<height;row++)
        {
            double cyan,magenta,yellow,black;
            int rowStart=sourceIndex+this.SourceStride*row;targetPosition=row*targetStride+targetIndex;sourcePosition=rowStart;
            for(int column=0;column<width;column++)
            {
                // The two inversions cancel, so each output is source byte times fourth byte over
                // 255: bytes 255,0,0,255 give 255,0,0, and any pixel whose fourth byte is 0 gives
                // 0,0,0.
                cyan=1-(double)source[sourcePosition]/255.0;
                sourcePosition++;magenta=1-(double)source[sourcePosition]/255.0;
                sourcePosition++;yellow=1-(double)source[sourcePosition]/255.0;
                sourcePosition++;black=1-(double)source[sourcePosition]/255.0;
                sourcePosition++;target[targetPosition++]=(byte)CmykToRgb.Clamp(255*
                    (1-cyan)*
                    (1-black),0,255);
                target[targetPosition++]=(byte)CmykToRgb.Clamp(255*
                    (1-magenta)*
                    (1-black),0,255);
                target[targetPosition++]=(byte)CmykToRgb.Clamp(255*
                    (1-yellow)*
                    (1-black),0,255);}
        }
    }
    /// <summary>
    /// Bounds value to the range from minimum to maximum; values already inside pass through
    /// unchanged.
    /// </summary>
    private static double Clamp(double value,double minimum,double maximum)
    {
        return value<minimum?minimum:(value>maximum?maximum:value);
    }
}
