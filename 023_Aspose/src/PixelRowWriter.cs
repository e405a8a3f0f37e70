/*
 * Unpacks runs of samples into an int pixel array, stepping BytesPerPixel bytes per sample but
 * always reading four. When a stream was supplied the four bytes are packed big-endian into one
 * int as they are; otherwise they become an opaque colour.
 */
using System.IO;

internal class PixelRowWriter : PackedBitmapReader {
	protected readonly int		BytesPerPixel;		
	
	private MemoryStream stream = null;
	
	public PixelRowWriter(MemoryStream stream, int bitsPerPixel, int width, int height, ImageRegion region) : base(bitsPerPixel, width, height, region) {			
		BytesPerPixel		= bitsPerPixel / 8;
		this.stream = stream;
	}
	
	protected override void UnpackSamples(object pixels, ref int index, System.Collections.Generic.IList<byte> data, int offset, int length, int count) {
		int j, k, h;
		int[] p = (int[])pixels;
		
		// The stream is only tested for null here, to pick the unpacking path.
		if (stream != null) {
			for (j = 0; j < count; j++) {				
				int nxc3 = (int)data[offset    ] << 24;
				int nxc2 = (int)data[offset + 1] << 16;
				int nxc1 = (int)data[offset + 2] << 8;
				int nxc0 = (int)data[offset + 3];
				int nxc = nxc3 | nxc2 | nxc1 | nxc0;
				
				p[index++] = nxc;
				offset += BytesPerPixel;
			}
		}
		else {
			for (k = 0; k < count; k++) {					
				int r = (int)data[offset    ];
				int g = (int)data[offset + 1];
				int b = (int)data[offset + 2];
				h = (int)data[offset + 3];
				// Each of the first three bytes is inverted and scaled by the inverted fourth:
				// bytes (0,0,0,0) give 0xFFFFFFFF, and a fourth byte of 255 gives opaque black.
				int x1 = (255 - r) * (255 - h) / 255;
				int x2 = (255 - g) * (255 - h) / 255;
				int x3 = (255 - b) * (255 - h) / 255;
				int num = unchecked((int)0xff000000) | (x1 << 16) | (x2 << 8) | (x3);
				
				p[index++] = num;
				offset += BytesPerPixel;
			}
		}
	}
}
