/*
 * Turns pixels into one byte each through v().w0iFd. Plain rows are written into the output
 * buffer; for the Rle8 colour model the rows are run-length encoded into a new buffer passed to d.
 */
using System.Collections.Generic;

internal sealed class RleBitmapEncoder : ImageEncoderBase {
	public RleBitmapEncoder(BitmapInfoHeader header, ByteSource source, ColorPalette3 palette) : base(header, source, palette) {}
	
	// 编码
	protected override void EncodeRows(byte[] output, int[] pixels, ImageRegion region, EncodingLayout.FileHeaderStruct layout) {			
		int i, j;
		
		int h = region.t();
		int r = region.c();
		
		int kI = 0;
		
		if (imc().jjv() == ColorModel2.Rle8) {
			this.EncodeRle8(pixels, h, r);
		} else {
			for (i = 0; i < h; i++) {
				// layout.c is the row stride, so each row starts at c times its index and bytes
				// past the first r in a row are left untouched.
				int n = layout.c * i;
				
				for (j = 0; j < r; j++) {
					output[n++] = (byte)this.v().w0iFd(pixels[kI++]);
				}
			}
		}
	}
	
	private void EncodeRle8(int[] pixels, int rows, int columns) {			
		int i;
		
		int r = 0;
		int k = 0;
		byte current;
		
		List<byte> encoded;
		
		encoded = new List<byte>();
		
		for (int h = 0; h < rows; h++) {
			current = (byte)this.v().w0iFd(pixels[k++]);
			i = 1;
			
			List<byte> temp = new List<byte>();
			
			for (int n = 1; n < columns; n++) {
				byte next = (byte)this.v().w0iFd(pixels[k++]);
			
				// Run counts live in one byte, so 300 equal pixels become the pairs (255,p) and
				// (45,p).
				if (next == current && i < 255) {
					i++;
				} else {
					temp.AddRange(new [] {(byte)i, current});
					
					r += 2;
					i	= 1;
					current = next;
				}
			}
			
			// The last run plus the RLE8 end-of-line escape (0,0) adds four bytes; r tracks the
			// total size.
			r += 4;
			
			temp.AddRange(new byte[] {(byte)i, current, 0, 0});
			// Inserting at the front places each new row before earlier ones, so rows come out in
			// reverse order.
			encoded.InsertRange(0, temp);
		}
		
		encoded.AddRange(new byte[] {0, 1});
		
		// The extra two bytes hold the trailing (0,1) end-of-bitmap escape.
		this.d(new byte[r + 2]);
		encoded.CopyTo(this.d());
	}
}
