/*
 * Converts between ARGB ints and three-byte pixels. PackPixels writes bits 16-23, 8-15 and 0-7 of
 * each pixel, in that order, into the buffer starting at index 0, and PackRgbToArgb reads those
 * three bytes back into the pixels.
 */
using System.IO;
using System.Runtime.CompilerServices;
internal sealed class Rgb24Codec : ImageEncoderBase2 {
    public Rgb24Codec(Stream stream,DecodeOptions options,ImageRegion region,bool flag) : base(stream,options,region,flag) {
    }
    [SpecialName]
    protected override PixelFormat2 GetColorSpace() {
        return PixelFormat2.GetBgr24();
    }
    protected override byte[] PackPixels(int[] pixels,int start,int count,byte[] buffer) {
        byte[] output=buffer;
        int position=0;
        for(int i=start;i<start+count;i++) {
            int pixel=pixels[i];
            output[position++]=(byte)(pixel>>16);
            output[position++]=(byte)(pixel>>8);
            output[position++]=(byte)pixel;
        }
        return output;
    }
    protected override bool IsStreamSupported(Stream stream) {
        return StreamHelper3.IsFormatB(stream);
    }
    protected override void PackRgbToArgb(int[] pixels,int index,byte[] bytes) {
        int step=DefaultColorSpace.GetComponentCount();
        int position=0;
        while(position<bytes.Length) {
            // The mask keeps the pixel's existing top byte, its alpha, and replaces the three
            // color bytes; position steps by the color space's component count.
            pixels[index]=pixels[index]&-16777216|bytes[position]<<16|bytes[position+1]<<8|bytes[position+2];
            index++;
            position+=step;
        }
    }
}
