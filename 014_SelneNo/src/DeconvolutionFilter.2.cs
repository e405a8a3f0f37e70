/*
 * Deconvolution filter that keeps the complex kernel from its DeconvolutionFilterOptions and turns
 * a complex result back into 32-bit ARGB pixels. ApplyDeconvolution rescales a spectrum in place
 * using the inverse kernel spectrum, the SNR and the brightness; WriteResult then reads magnitudes
 * from a result grid padded by the kernel size and writes either grey pixels or colour pixels
 * rescaled by those magnitudes into bmpData.
 */
using System;
using System.Collections.Generic;

using SelneNo;
using SelneNo.ImageFilters.ComplexUtils;
using SelneNo.ImageFilters.FilterOptions;

internal sealed class DeconvolutionFilter : RegionCachingFilter, cdg, IKernelHolder<Complex[,]>
{
	private RasterBuffer2<Complex> buffer;

	private readonly Complex[,] kernel;

	public DeconvolutionFilter(FilterOptionsBase options) : base(options)
	{
		DeconvolutionFilterOptions deconvolutionFilterOptions = options as DeconvolutionFilterOptions;
		bool flag = deconvolutionFilterOptions == null;
		if (flag)
		{
			throw new ArgumentException(StringTable.GetString(1522771971));
		}
		// The check above has already thrown for any other options type, so this cast never yields
		// null.
		kernel = (GetOptions() as DeconvolutionFilterOptions).Kernel;
	}

	public Complex[,] Kernel
	{
		get
		{
			return kernel;
		}
	}

	public DeconvolutionFilterOptions GetDeconvolutionOptions()
	{
		return GetOptions() as DeconvolutionFilterOptions;
	}

	public static void ApplyDeconvolution(IList<Complex> spectrum, IList<Complex> invSpectrumWithFishEye, DeconvolutionFilterOptions options)
	{
		double snr = options.Snr;
		double brightness = options.Brightness;
		for (int i = 0; i < spectrum.Count; i++)
		{
			Complex complex = invSpectrumWithFishEye[i];
			bool flag = complex.Magnitude != 0.0;
			if (flag)
			{
				Complex complex2 = spectrum[i];
				Complex c = complex * complex;
				// With H the inverse spectrum entry, the entry is multiplied by
				// H²/(|H|·(|H²|+snr))·brightness; for example |H| = 2, snr = 0 and brightness 1
				// give H²/8, a factor of magnitude 0.5. Entries whose H has zero magnitude are
				// left as they are, which avoids dividing by zero.
				spectrum[i] = complex2 * (1.0 / complex.Magnitude) * (c / (c.Magnitude + snr) * brightness);
			}
		}
	}

	protected override void ReleaseManagedResources()
	{
		// Disposes the buffer only if one was set, then lets the base class release its own
		// resources.
		bool flag = buffer != null;
		if (flag)
		{
			buffer.Dispose();
		}
		base.ReleaseManagedResources();
	}

	private void WriteResult(IList<Complex> result, IList<int> bmpData, Rectangle roi, int offset)
	{
		Complex[,] kernel = Kernel;
		int length = kernel.GetLength(0);
		int length2 = kernel.GetLength(1);
		int width = roi.Width;
		int height = roi.Height;
		int count = bmpData.Count;
		if (GetDeconvolutionOptions().Grayscale)
		{
			for (int i = 0; i < height; i++)
			{
				int num = i * width;
				// Result rows are read shifted down by the kernel's second dimension and columns
				// shifted right by its first, so result must be a grid padded by the kernel;
				// bmpData uses the region width as its stride, starting at offset.
				int num2 = (i + length2) * width;
				for (int j = 0; j < width; j++)
				{
					int num3 = num + j + offset;
					// Writing stops at the end of bmpData, so a region that runs past it is cut
					// short instead of throwing.
					bool flag = num3 >= count;
					if (flag)
					{
						return;
					}
					// The magnitude is rounded and clamped to 255, and that byte fills red, green
					// and blue under a fully opaque alpha.
					byte b = (byte)global::System.Math.Min(global::System.Math.Round(global::System.Math.Abs(result[num2 + j + length].Magnitude)), 255.0);
					bmpData[num3] = -16777216 | b << 16 | b << 8 | b;
				}
			}
		}
		else
		{
			for (int k = 0; k < height; k++)
			{
				int num4 = k * width;
				int num5 = (k + length2) * width;
				for (int l = 0; l < width; l++)
				{
					int num6 = num4 + l + offset;
					bool flag2 = num6 >= count;
					if (flag2)
					{
						return;
					}
					int num7 = bmpData[num6];
					byte b2 = (byte)(num7 >> 16);
					byte b3 = (byte)(num7 >> 8);
					byte b4 = (byte)num7;
					// The channel average is the divisor below; a black pixel has no channel ratios
					// to keep, so it is treated as grey.
					byte b5 = (byte)((int)(b2 + b3 + b4) / 3);
					if (b5 == 0)
					{
						b2 = b3 = b4 = b5 = 1;
					}
					// Each channel is scaled by the ratio of the result magnitude to the channel
					// average, which keeps the channel ratios until clamping; e.g. RGB (100, 50,
					// 0) averages 50, and a magnitude of 100 doubles it to (200, 100, 0).
					double num8 = result[num5 + l + length].Magnitude / (double)b5;
					b2 = (byte)global::System.Math.Min((double)b2 * num8, 255.0);
					b3 = (byte)global::System.Math.Min((double)b3 * num8, 255.0);
					b4 = (byte)global::System.Math.Min((double)b4 * num8, 255.0);
					bmpData[num6] = -16777216 | b2 << 16 | b3 << 8 | b4;
				}
			}
		}
	}
}
