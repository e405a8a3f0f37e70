/*
 * Base for deconvolution pixel filters whose kernel comes from the subclass. GetPixels builds the
 * kernel before the base pass runs. ApplyWienerFilter rewrites values in place using Snr and
 * Brightness, and WriteResult packs filtered values back into opaque ARGB pixels, either as grey
 * or by rescaling each pixel's original channels.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.ImageFilters.FilterOptions;
internal abstract class DeconvolutionFilterBase : PixelFilterBase
{
	private readonly DeconvolutionFilterOptions filterOptions;
	private Complex2[,] kernel;
	private TiledBuffer<Complex2> buffer;
	protected abstract Complex2[,] CreateKernel();

	protected DeconvolutionFilterBase(FilterOptionsBase options)
		: base(options)
	{
		// The options must be DeconvolutionFilterOptions because Grayscale, Snr and Brightness are
		// read from them; any other type throws ArgumentException.
		filterOptions = options as DeconvolutionFilterOptions;
		if (filterOptions == null)
		{
			throw new System.ArgumentException(StringTable.DecodeString(2109691839));
		}
	}

	public override void GetPixels()
	{
		// The kernel is rebuilt on every call, and it must exist before WriteResult runs, since
		// WriteResult reads its dimensions.
		kernel = CreateKernel();
		base.GetPixels();
	}

	protected override void ReleaseManagedResources()
	{
		if (buffer != null)
		{
			buffer.Dispose();
		}
		base.ReleaseManagedResources();
	}
	private void ApplyWienerFilter(IList<Complex2> values, IList<Complex2> kernelSpectrum)
	{
		DeconvolutionFilterOptions deconvolutionFilterOptions = (DeconvolutionFilterOptions)options;
		int totalLen = values.Count;
		for (int i = 0; i < totalLen; i++)
		{
			Complex2 kernelValue = kernelSpectrum[i];
			// Entries whose kernel zef() is zero are left unchanged, so the division below never
			// divides by zero.
			if (kernelValue.zef() != 0.0)
			{
				Complex2 value = values[i];
				Complex2 kernelSquared = kernelValue * kernelValue;
				// Each value is multiplied by 1/k.zef() and by k²/(k².zef()+Snr) times Brightness,
				// so a larger Snr shrinks the result.
				values[i] = value * (1.0 / kernelValue.zef()) * (kernelSquared / (kernelSquared.zef() + deconvolutionFilterOptions.Snr) * deconvolutionFilterOptions.Brightness);
			}
		}
	}
	private void WriteResult(IList<Complex2> filter, IList<int> array, Rectangle bounds, int start)
	{
		int length = kernel.GetLength(0);
		int length2 = kernel.GetLength(1);
		int width = bounds.Width;
		int height = bounds.Height;
		int count = array.Count;
		if (filterOptions.Grayscale)
		{
			for (int i = 0; i < height; i++)
			{
				// Filter rows are offset by length2 and columns by length. With width 4, length 3
				// and length2 2, pixel (0,0) reads filter[(0+2)*4+0+3] = filter[11].
				int num = i * width;
				int num2 = (i + length2) * width;
				for (int j = 0; j < width; j++)
				{
					int num3 = num + j + start;
					if (num3 >= count)
					{
						return;
					}
					Complex2 filtered = filter[num2 + j + length];
					// The grey level is the rounded absolute zef() capped at 255, packed with
					// alpha 0xFF; a level of 200 gives 0xFFC8C8C8.
					byte b = (byte)System.Math.Min(System.Math.Round(System.Math.Abs(filtered.zef())), 255.0);
					array[num3] = -16777216 | (b << 16) | (b << 8) | b;
				}
			}
			return;
		}
		for (int k = 0; k < height; k++)
		{
			int num4 = k * width;
			int num5 = (k + length2) * width;
			for (int l = 0; l < width; l++)
			{
				int num6 = num4 + l + start;
				if (num6 >= count)
				{
					return;
				}
				int num7 = array[num6];
				byte b2 = (byte)(num7 >> 16);
				byte b3 = (byte)(num7 >> 8);
				byte b4 = (byte)num7;
				byte b5 = (byte)((b2 + b3 + b4) / 3);
				if (b5 == 0)
				{
					b2 = b3 = b4 = b5 = 1;
				}
				// Color mode scales each channel by filtered / mean of R, G and B, which keeps the
				// hue. A mean of 0 has no hue to keep, so the pixel is taken as grey.
				double num8 = filter[num5 + l + length].zef() / (double)(int)b5;
				// For channels (90,60,30) the mean is 60. A filtered value of 120 then gives
				// factor 2 and the pixel (180,120,60), with each channel capped at 255.
				b2 = (byte)System.Math.Min((double)(int)b2 * num8, 255.0);
				b3 = (byte)System.Math.Min((double)(int)b3 * num8, 255.0);
				b4 = (byte)System.Math.Min((double)(int)b4 * num8, 255.0);
				array[num6] = -16777216 | (b2 << 16) | (b3 << 8) | b4;
			}
		}
	}
}
