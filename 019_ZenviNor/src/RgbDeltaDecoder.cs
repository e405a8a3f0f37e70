/*
 * Decodes Lab pixels stored as per-channel differences from the previous pixel, keeping running
 * sums in three fields. OnRowStart resets these sums, and OnSegmentWrite advances them without
 * writing output. A row's deltas therefore carry across calls but not across rows.
 */
using System;
using System.Collections.Generic;

internal sealed class RgbDeltaDecoder : CieLabPixelConverter {
	private byte lastLightness;

	private byte lastA;

	private byte lastB;

	protected override void WritePixels(object destination, ref int destinationIndex, IList<byte> source, int sourceIndex, int rowIndex, int count) {
		int[] pixels = (int[])destination;
		int lightness = this.lastLightness;
		byte a = this.lastA;
		byte b = this.lastB;
		for (int i = 0; i < count; i++) {
			// The sums wrap modulo 256; lightness is then rescaled from 0..255 to 0..100 with
			// rounding, so 128 gives 50.
			lightness = (byte)(source[sourceIndex] + lightness);
			byte scaledLightness = (byte)(0.5 + 100d * lightness / 255d);
			a = (byte)(source[sourceIndex + 1] + a);
			b = (byte)(source[sourceIndex + 2] + b);
			sbyte[] lab = new sbyte[3];
			// Reinterprets the bytes as signed, so an a or b of 200 becomes -56.
			Buffer.BlockCopy(new byte[] { scaledLightness, a, b }, 0, lab, 0, 3);
			pixels[destinationIndex++] = base.ConvertLabToArgb(lab[0], lab[1], lab[2]);
			sourceIndex += this.bytesPerPixel;
		}
		this.lastLightness = (byte)lightness;
		this.lastA = a;
		this.lastB = b;
	}

	protected override void OnRowStart() {
		this.lastLightness = 0;
		this.lastA = 0;
		this.lastB = 0;
	}

	protected override void OnSegmentWrite(IList<byte> source, int sourceIndex, int rowIndex, int count) {
		int lightness = this.lastLightness;
		int a = this.lastA;
		int b = this.lastB;
		for (int i = 0; i < count; i++) {
			lightness = (byte)(source[sourceIndex] + lightness);
			a = (byte)(source[sourceIndex + 1] + a);
			b = (byte)(source[sourceIndex + 2] + b);
			sourceIndex += this.bytesPerPixel;
		}
		this.lastLightness = (byte)lightness;
		this.lastA = (byte)a;
		this.lastB = (byte)b;
	}
}
