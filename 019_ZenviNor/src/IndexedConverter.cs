/*
 * Builds a palette image whose brightness and contrast come from two metadata blocks found at
 * construction. If the DocumentProperties3 block is absent or enabled, the values live in the
 * PackedRecord4 block and are handed to the base image before ReadPixels. Otherwise they live in
 * DocumentProperties3 and are applied here to each pixel with curve-based functions.
 */
using System;
using ZenviNor;

[StringValue]
internal sealed class IndexedConverter : PaletteImage {
	private DocumentProperties3 caucus;
	private PackedRecord4 norn;

	internal IndexedConverter(PsdHeader source, ChunkDescriptor[] metadata)
		: base(source, null, metadata) {
		elsv(metadata);
		// Throws and disposes when no PackedRecord4 block exists, so norn is never null after
		// construction.
		DetectMetadataBlocks(metadata);
	}

	public int Brightness() {
		if (IsDefaultColorProfileEnabled()) {
			return norn.GetFirstShort();
		}

		return caucus.GetOffset();
	}

	public void SetBrightness(int a) {
		if (IsDefaultColorProfileEnabled()) {
			norn.SetFirstShort(System.Convert.ToInt16(a));
		}
		else {
			caucus.SetOffset(a);
		}
	}

	public int Contrast() {
		if (IsDefaultColorProfileEnabled()) {
			return norn.GetSecondShort();
		}

		return caucus.GetScale();
	}

	public void SetContrast(int a) {
		if (IsDefaultColorProfileEnabled()) {
			norn.SetSecondShort(System.Convert.ToInt16(a));
		}
		else {
			caucus.SetScale(a);
		}
	}

	/// <summary>
	/// A missing DocumentProperties3 block counts as enabled, which routes every setting to norn.
	/// </summary>
	private bool IsDefaultColorProfileEnabled() => caucus == null || caucus.GetEnabled();

	/// <summary>
	/// The placement values are stored and Layout runs before either branch, so both branches see
	/// the updated layout.
	/// </summary>
	internal override Pair5<int[], Rectangle> __n14c2b68473733df14c871e8a(Rectangle region, int[] pixels, Point firstImageLocation,
		Point secondImageLocation) {
		elto(secondImageLocation.X);
		eltk(firstImageLocation.X);
		elti(firstImageLocation.Y);
		eltm(secondImageLocation.Y);
		Layout(region, pixels);

		if (!IsDefaultColorProfileEnabled()) {
			for (int i = 0; i < pixels.Length; i++) {
				pixels[i] = AdjustColor(pixels[i], Brightness(), Contrast());
			}
		}
		else {
			SetIndex(Brightness());
			SetAlpha(Contrast());
			pixels = ReadPixels(region);
		}

		return new Pair5<int[], Rectangle>(pixels, region);
	}

	/// <summary>
	/// The weight (100 − brightness) / 100 blends e with a curve value, so brightness 0 returns e
	/// unchanged. For e 128 the curve gives 1.014 / 2.014 × 255 ≈ 128.4.
	/// </summary>
	private static byte AdjustBrightness(byte e, int brightness) {
		double factor = (e - 128.0) / 128.0;

		double up = 1.014;
		double cf = 3.74 + Math.Pow((128.0 - e) / 128.0, 2.0) * 1.1;

		// Calculate the adjustment factor
		double adjustmentFactor = up / (up + Math.Pow(2.45, -cf * factor));

		double weight = (100.0 - brightness) / 100.0;
		double adjustedR = Math.Min(1, Math.Max(0, adjustmentFactor)) * 255;
		double f = weight * e + (1.0 - weight) * adjustedR;

		return Convert.ToByte(Math.Min(255, Math.Max(0, f)));
	}

	private static byte AdjustContrast(byte e, int contrast) {
		double o;
		// Contrast 0 makes either branch return e unchanged, because the blend weight falls to
		// zero.
		if (contrast >= 0) {
			o = Contrast1Positive(e, contrast);
		}
		else {
			o = Contrast1Negative(e, contrast);
		}

		return Convert.ToByte(o);
	}

	private static double Contrast1Positive(byte e, int contrast) {
		double o = 0.0;
		if (e <= 60) {
			double weight1 = contrast / 100.00;
			double v = weight1 * (e * 1.88) + (1.0 - weight1) * (e);
			o = Math.Min(255, Math.Max(0, v));
		}
		else {
			double s = (e - 128.0) / 128.0;
			double n = -0.6387 * s * s + 1.0298 * s + 0.6089;
			double weight2 = contrast / 100.00;
			// For e 128 and contrast 100, s is 0 and n is 0.6089, so h = 0.6089 × 128 + 128 ≈
			// 205.9.
			double h = weight2 * (n * 128.0 + 128.0) + (1.0 - weight2) * (e);
			o = Math.Min(255, Math.Max(0, h));
		}

		return o;
	}

	private static double Contrast1Negative(byte e, int contrast) {
		double o = 0.0;
		double t = Math.Abs(contrast / 100.00);
		if (e <= 180) {
			// The second weight never drops below −0.4. For contrast −100 and e 100, c = 53.495,
			// which rounds to 53.
			double c = t * (e * 0.53495) + Math.Max(-0.4, 1.0 - t) * (e);
			o = Math.Min(255, Math.Max(0, c));
		}
		else {
			double s = (e - 128.0) / 128.0;
			double n = 2.3441 * s * s - 1.6232 * s + 0.0895;
			double m = t * (n * 128.0 + 128.0) + Math.Max(-0.4, 1.0 - t) * (e);
			o = Math.Min(255, Math.Max(0, m));
		}

		return o;
	}

	/// <summary>
	/// Each of the three color channels passes through contrast and then brightness, and the result
	/// is repacked with alpha 255.
	/// </summary>
	private int AdjustColor(int a, int b, int c) {
		byte[] argb = new byte[3];
		ColorConverter2.UnpackRgb(a, out argb[0], out argb[1], out argb[2]);
		for (int i = 0; i < 3; i++) {
			byte d = AdjustContrast(argb[i], b);
			argb[i] = AdjustBrightness(d, c);
		}

		return ColorConverter2.PackArgb(argb[0], argb[1], argb[2], 255);
	}

	private void DetectMetadataBlocks(ChunkDescriptor[] metadata) {
		// If several blocks share a type, the last one in metadata wins.
		foreach (ChunkDescriptor dataEntity in metadata) {
			if (dataEntity is DocumentProperties3) {
				caucus = (DocumentProperties3) dataEntity;
			}

			if (dataEntity is PackedRecord4) {
				norn = (PackedRecord4) dataEntity;
			}
		}

		if (norn == null) {
			Dispose();
			throw new FormatException(ResourceStrings2.GetString(-923669849));
		}
	}
}
