/*
 * Decodes delta-coded pixels. Each red, green, blue and alpha byte is added, modulo 256, to the
 * same channel of the previous pixel, and the sums are packed into ARGB ints. The running channel
 * values are kept in fields, so a run continues across calls. ResetAccumulators sets them to zero,
 * and Accumulate advances them over source bytes without writing any pixels.
 */
using System.Collections.Generic;
internal sealed class DeltaPixelDecoder : BigEndianInt32Unpacker {
    private byte lastRed;
    private byte lastGreen;
    private byte lastBlue;
    private byte lastAlpha;
    public DeltaPixelDecoder(int width, int height, int stride, ImageRegion region) : base(width, height, stride, region) {
    }
    protected override void UnpackSamples(object target, ref int targetIndex, IList<byte> source, int sourceIndex, int rowIndex, int count) {
        int red,green,blue,alpha,i,index;
        int[] pixels=(int[])target;
        red=this.lastRed;
        green=this.lastGreen;
        blue=this.lastBlue;
        alpha=this.lastAlpha;
        for(i=0;i<count;i++) {
            // The byte cast wraps the sum: a previous red of 250 plus a delta of 10 gives 260,
            // which is stored as 4.
            red=(byte)(source[sourceIndex]+red);
            green=(byte)(source[sourceIndex+1]+green);
            blue=(byte)(source[sourceIndex+2]+blue);
            alpha=(byte)(source[sourceIndex+3]+alpha);
            int alphaBits=alpha<<24;
            int redBits=red<<16;
            int greenBits=green<<8;
            int blueBits=blue;
            int pixel=alphaBits|redBits|greenBits|blueBits;
            int[] output=pixels;
            // targetIndex is advanced through the ref, so the caller sees where the next pixel
            // goes.
            ref int position=ref targetIndex;
            index=targetIndex;
            position=index+1;
            output[index]=pixel;
            sourceIndex+=BytesPerSample;
        }
        // Saving the sums lets the next call continue from the last decoded pixel.
        this.lastRed=(byte)red;
        this.lastGreen=(byte)green;
        this.lastBlue=(byte)blue;
        this.lastAlpha=(byte)alpha;
    }
    protected override void ResetAccumulators() {
        this.lastRed=0;
        this.lastGreen=0;
        this.lastBlue=0;
        this.lastAlpha=0;
    }
    /// <summary>
    /// Uses the same arithmetic as UnpackSamples but produces no output, so skipped samples still
    /// move the running values forward.
    /// </summary>
    protected override void Accumulate(IList<byte> source,int sourceIndex,int rowIndex,int count) {
        int red=this.lastRed;
        int green=this.lastGreen;
        int blue=this.lastBlue;
        int alpha=this.lastAlpha;
        for(int i=0;i<count;i++) {
            red=(byte)(source[sourceIndex]+red);
            green=(byte)(source[sourceIndex+1]+green);
            blue=(byte)(source[sourceIndex+2]+blue);
            alpha=(byte)(source[sourceIndex+3]+alpha);
            sourceIndex+=BytesPerSample;
        }
        this.lastRed=(byte)red;
        this.lastGreen=(byte)green;
        this.lastBlue=(byte)blue;
        this.lastAlpha=(byte)alpha;
    }
}
