/*
 * Converts pixels between color spaces through a profile pipeline, one pixel at a time, scaling
 * bytes to doubles from 0 to 1 and back. Initialize must run before any conversion: it loads two
 * profiles, falling back to embedded sources, and turns caching on. Both the interleaved and
 * planar paths call whatever delegate CurrentTransform returns. That delegate is either the
 * pipeline itself or TransformCached, which stores results in a dictionary keyed by the input
 * values.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

internal class ColorTransformBase2 : PixelRowWriter {
	/// <summary>
	/// Keys are compared by content, so separate arrays holding the same values find the same
	/// entry.
	/// </summary>
	private readonly Dictionary<double[], double[]> dic = new Dictionary<double[], double[]>(new DoubleArrayComparer());
	private bool enable = true;
	private ColorTransformPipeline profileConversion;
	/// <summary>
	/// This stays null until SetCacheEnabled runs, and Initialize is what calls it.
	/// </summary>
	private PairCallback<double[], double[]> defaultColorTransform;

	public ColorTransformBase2() {
	}

	public bool IsCacheEnabled() {
		return enable;
	}

	/// <summary>
	/// Turning caching off binds the delegate to profileConversion.Transform, so Initialize has to
	/// have run first.
	/// </summary>
	public void SetCacheEnabled(bool a) {
		if (a) {
			ChangeDefaultColorTransform(new PairCallback<double[], double[]>(TransformCached));
		}
		else {
			ChangeDefaultColorTransform(new PairCallback<double[], double[]>(profileConversion.Transform));
		}

		enable = a;
	}

	protected PairCallback<double[], double[]> CurrentTransform() {
		return defaultColorTransform;
	}

	private void ChangeDefaultColorTransform(PairCallback<double[], double[]> a) {
		defaultColorTransform = a;
	}

	public void Initialize(StreamContainer a, StreamContainer b, bool usePCSv4ProfileWhenEnable, bool usePCSv2UserMatrixWhenEnable) {
		this.profileConversion = new ColorTransformPipeline(true, usePCSv4ProfileWhenEnable, usePCSv2UserMatrixWhenEnable);
		// Cached results belong to the previous pipeline, so they are dropped before the new
		// profiles are added.
		dic.Clear();
		try {
			// The first stream's profile is added before the second's. A stream rejected with
			// InvalidFormatException is replaced by an embedded source.
			this.profileConversion.AddProfileFromStream(a.Stream);
		}
		catch (InvalidFormatException) {
			this.profileConversion.AddProfileFromStream(EmbeddedSourceFactory.CreateFirstEmbeddedSource().Stream);
		}

		try {
			this.profileConversion.AddProfileFromStream(b.Stream);
		}
		catch (InvalidFormatException) {
			this.profileConversion.AddProfileFromStream(EmbeddedSourceFactory.CreateSecondEmbeddedSource().Stream);
		}

		SetCacheEnabled(true);
	}

	protected override void ConvertPixels(byte[] data, int srcOffset, int srcStep, int width, int height, byte[] pixels, int dstOffset, int dstStep) {
		if (profileConversion == null) {
			throw new System.ArgumentNullException(ResourceStrings2.GetString(-923701021));
		}

		int dw, ds;
		int dh;

		int sw;
		var srcCount = ChannelInfo.fgpe();
		var dstCount = TargetFormat.fgpe();
		// These two buffers are reused for every pixel of the call.
		double[] srcPixel = new double[srcCount];
		double[] dstPixel = new double[dstCount];

		dw = srcOffset;
		ds = dstOffset;
		for (dh = 0; dh < height; dh++) {
			int dwLocal = dw;
			int dsLocal = ds;
			for (sw = 0; sw < width; sw++) {
				for (int i = 0; i < srcCount; i++) {
					srcPixel[i] = data[dwLocal++] / 255.0;
				}

				CurrentTransform()(srcPixel, dstPixel);

				for (int i = 0; i < dstCount; i++) {
					// The cast truncates rather than rounds, so 0.5 becomes 127.
					pixels[dsLocal++] = (byte) (dstPixel[i] * 255);
				}
			}

			dw += TargetStride;
			ds += dstStep;
		}
	}

	/// <summary>
	/// Reads planar input with one array per channel, covering the region's columns for height
	/// rows. For example, srcOffset 0, region.Top 2, freeW 100 and Left 5 give a first index of
	/// 205.
	/// </summary>
	protected override void __n5720dbc2dddd3dad9b3caf9e(ZenviNor.Rectangle region, byte[][] src, int srcOffset, int srcStep, int width, int height, byte[] dst, int dstOffset, int dstStep, int freeW) {
		if (profileConversion == null) {
			throw new System.ArgumentNullException(ResourceStrings2.GetString(-923701005));
		}

		int x0, i, y0;
		int iLocal;
		int srcCount = ChannelInfo.fgpe();
		int dstCount = TargetFormat.fgpe();
		double[] srcPixel = new double[srcCount];
		double[] dstPixel = new double[dstCount];

		var k = srcOffset + region.Top * freeW;
		var l = dstOffset;

		for (i = 0; i < height; i++) {
			int j = l;
			for (x0 = region.Left; x0 < region.Right; x0++) {
				int index = k + x0;

				for (y0 = 0; y0 < srcCount; y0++) {
					srcPixel[y0] = src[y0][index] / 255.0;
				}

				CurrentTransform()(srcPixel, dstPixel);

				for (iLocal = 0; iLocal < dstCount; iLocal++) {
					dst[j++] = (byte) (dstPixel[iLocal] * 255);
				}
			}

			k += freeW;
			l += dstStep;
		}
	}

	protected unsafe void ApplyCached(double* src, double* dst, int srcSize, int dstSize) {
		if (!IsCacheEnabled()) {
			profileConversion.egbl(src, dst, srcSize, dstSize);
		}
		else {
			// When caching is on, the srcSize input values form the lookup key, and a miss runs
			// the pipeline and then stores the result.
			var key = ArrayHelper.axjx(src, srcSize);
			double[] result;
			if (dic.TryGetValue(key, out result)) {
				ArrayHelper.axjx(result, dst, dstSize);
			}
			else {
				profileConversion.egbl(src, dst, srcSize, dstSize);
				dic[key] = ArrayHelper.axjx(dst, dstSize);
			}
		}
	}

	/// <summary>
	/// A stored key must keep its content, but ConvertPixels refills the same srcPixel and dstPixel
	/// arrays for every pixel. For that reason both the key and the stored value go through
	/// CloneDoubles.
	/// </summary>
	private void TransformCached(double[] src, double[] dst) {
		var key = ArrayHelper.CloneDoubles(src);
		double[] toaY;
		if (dic.TryGetValue(key, out toaY)) {
			Array.Copy(toaY, 0, dst, 0, toaY.Length);
		}
		else {
			profileConversion.Transform(key, dst);
			dic[key] = ArrayHelper.CloneDoubles(dst);
		}
	}

	private sealed class DoubleArrayComparer : System.Collections.Generic.IEqualityComparer<double[]> {
		public bool Equals(double[] x, double[] y) {
			if (x.Length != y.Length) {
				return false;
			}

			for (int i = 0; i < x.Length; i++) {
				// Elements are compared by value, so only equal doubles count as equal.
				if (!x[i].Equals(y[i])) {
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// The hash starts at 1 and adds each element as 31 × running hash + element hash, so a
		/// single element with hash h gives 31 + h.
		/// </summary>
		public int GetHashCode(double[] obj) {
			int result = 1;
			for (int i = 0; i < obj.Length; i++) {
				double element = obj[i];
				result = 31 * result + element.GetHashCode();
			}

			return result;
		}
	}
}
