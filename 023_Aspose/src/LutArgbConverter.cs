/*
 * Converts rows of three-byte YCbCr samples into opaque packed ARGB ints through the base lookup
 * table fjw. The source steps by bitsPerPixel/8 bytes, so wider pixels skip their extra bytes.
 */
using System.Collections.Generic;

internal sealed class LutArgbConverter : ColorDecoderBase {
	private readonly int bytesPerPixel;

	public LutArgbConverter(int bitsPerPixel, int width, int height, ImageRegion region, ConversionOptions options) : base(bitsPerPixel, width, height, region, options){
		this.bytesPerPixel = bitsPerPixel / 8;
	}

	protected override void ConvertRow(object destination, ref int destinationIndex, IList<byte> source,
		int sourceIndex, int row, int count){
		int
			red,
			green,
			blue,
			i;
		byte
			luma,
			cb,
			cr;
		int
			index;
		// Destination must be an int[]; any other type makes this cast throw.
		int[]
			pixels = (int[])destination;

		for(i = 0;i < count;i++){
			luma = source[sourceIndex];
			cb = source[sourceIndex + 1];
			cr = source[sourceIndex + 2];
			// Offsets 0 to 1536 select separate 256-entry blocks of the table; addition binds
			// tighter than >>, so the summed terms are shifted right 16 together.
			red = fjw[luma] + fjw[cr + 768] >> 16;
			green = fjw[luma + 256] + fjw[cb + 1024] + fjw[cr + 1280] >> 16;
			blue = fjw[luma + 512] + fjw[cb + 1536] >> 16;
			if(red < 0)
				red = 0;
			else if(red > 255)
				red = 255;
			if(green < 0)
				green = 0;
			else if(green > 255)
				green = 255;
			if(blue < 0)
				blue = 0;
			else if(blue > 255)
				blue = 255;
			red <<= 16;
			green <<= 8;
			int
				argb = unchecked((int)0xff000000) | red | green | blue;
			index = destinationIndex;
			pixels[index] = argb;
			destinationIndex++;
			sourceIndex += this.bytesPerPixel;
		}
	}
}
