/// <summary>
/// Brightens a pixel region by stretching one 8-bit intensity plane so the level at the high
/// percentile reaches targetWhite. For grayscale the plane is a luma value per pixel. For color it
/// is the Lab lightness, with a and b kept aside as floats. ProcessRows picks the path from the
/// option and takes the bounds from awev(). Each path fills its nested buffer object in a parallel
/// pass, calls StretchChannel once on the whole plane, then converts back in a second parallel
/// pass. The percentiles, targetWhite and maxScale are copied from the options once, in the
/// constructor.
/// </summary>
internal sealed class AdaptiveWhiteStretchFilter : RegionCachingFilter
{
	private readonly bool isGrayscale;

	private readonly int lowPercentile;

	private readonly int highPercentile;

	private readonly int targetWhite;

	private readonly float maxScale;

	public AdaptiveWhiteStretchFilter(SelneNo.ImageFilters.FilterOptions.FilterOptionsBase options)
		: base(options)
	{
		// The as-cast yields null both for a null argument and for options of another type, so
		// either case throws ArgumentNullException here.
		SelneNo.ImageFilters.FilterOptions.AdaptiveWhiteStretchFilterOptions stretchOptions = options as SelneNo.ImageFilters.FilterOptions.AdaptiveWhiteStretchFilterOptions;
		if (stretchOptions == null)
		{
			throw new System.ArgumentNullException(StringTable.GetString(1522773538), StringTable.GetString(1522773527));
		}
		this.isGrayscale = stretchOptions.IsGrayscale;
		this.lowPercentile = stretchOptions.LowPercentile;
		this.highPercentile = stretchOptions.HighPercentile;
		this.targetWhite = stretchOptions.TargetWhite;
		this.maxScale = stretchOptions.MaxScale;
	}

	protected override void ProcessRows(System.Collections.Generic.IList<int> source, System.Collections.Generic.IList<int> destination)
	{
		if (source == null || destination == null)
		{
			throw new System.ArgumentNullException(StringTable.GetString(1522773743));
		}
		if (this.isGrayscale)
		{
			this.ProcessGrayscale(source, destination, this.awev());
			return;
		}
		this.ProcessColor(source, destination, this.awev());
	}

	private void ProcessGrayscale(System.Collections.Generic.IList<int> source, System.Collections.Generic.IList<int> destination, SelneNo.Rectangle bounds)
	{
		AdaptiveWhiteStretchFilter.GrayscaleBuffers buffers = new AdaptiveWhiteStretchFilter.GrayscaleBuffers();
		buffers.Source = source;
		buffers.Destination = destination;
		int width = bounds.Width;
		int height = bounds.Height;
		int count = width * height;
		// Only the first width × height entries are read and written; longer lists keep their
		// extra entries unchanged.
		if (buffers.Source.Count < count || buffers.Destination.Count < count)
		{
			throw new System.ArgumentException(StringTable.GetString(1522773682));
		}
		buffers.Gray = new byte[count];
		ParallelRunner.ParallelForRange(0, count, new Action1<int>(buffers.ComputeLuma));
		// The histogram needs every luma value, so the stretch runs only after the luma pass has
		// finished, and the write-back only after the stretch.
		this.StretchChannel(buffers.Gray, width, height);
		ParallelRunner.ParallelForRange(0, count, new Action1<int>(buffers.WriteGray));
	}

	private void ProcessColor(System.Collections.Generic.IList<int> source, System.Collections.Generic.IList<int> destination, SelneNo.Rectangle bounds)
	{
		AdaptiveWhiteStretchFilter.ColorChannelBuffers buffers = new AdaptiveWhiteStretchFilter.ColorChannelBuffers();
		int width = bounds.Width;
		int height = bounds.Height;
		int count = width * height;
		if (source.Count < count || destination.Count < count)
		{
			throw new System.ArgumentException(StringTable.GetString(1522773682));
		}
		ColorConverter2.SplitRgbChannels(source, bounds, out buffers.sourceRed, out buffers.sourceGreen, out buffers.sourceBlue);
		buffers.lightness = new byte[count];
		buffers.channelA = new float[count];
		buffers.channelB = new float[count];
		ParallelRunner.ParallelForRange(0, count, new Action1<int>(buffers.ConvertToHsv));
		// Only the byte lightness plane is stretched; channelA and channelB keep their float
		// values through the round trip.
		this.StretchChannel(buffers.lightness, width, height);
		buffers.resultRed = new byte[count];
		buffers.resultGreen = new byte[count];
		buffers.resultBlue = new byte[count];
		ParallelRunner.ParallelForRange(0, count, new Action1<int>(buffers.ConvertFromHsv));
		ColorConverter2.MergeRgbChannels(buffers.resultRed, buffers.resultGreen, buffers.resultBlue, destination, bounds);
	}

	private void StretchChannel(byte[] channel, int width, int height)
	{
		float scale;
		byte[] values = channel;
		int level, highLevel, total, i, accumulated;
		int[] histogram = new int[256];
		total = width * height;
		for (i = 0; i < total; i++)
		{
			histogram[(int)values[i]]++;
		}
		// The products use long so total × percentile cannot overflow int; e.g. 1000 pixels with
		// percentiles 1 and 99 give lowCount 10 and highCount 990.
		int lowCount = (int)((long)total * this.lowPercentile / 100);
		int highCount = (int)((long)total * this.highPercentile / 100);
		accumulated = 0;
		int lowLevel = 0;
		bool lowFound = false;
		highLevel = 255;
		// Each level is the first whose running count reaches its threshold; a lowCount of 0
		// always matches level 0, and if highCount is never reached highLevel stays 255.
		for (level = 0; level < 256; level++)
		{
			accumulated += histogram[level];
			if (accumulated >= lowCount && !lowFound)
			{
				lowLevel = level;
				lowFound = true;
			}
			if (accumulated >= highCount)
			{
				highLevel = level;
				break;
			}
		}
		// Forces a spread of at least 10 levels, e.g. low 100 and high 105 become high 110, which
		// keeps the scale bounded.
		if (highLevel <= lowLevel + 10)
		{
			highLevel = System.Math.Min(lowLevel + 10, 255);
		}
		// A plane whose high level already reaches targetWhite is left untouched.
		if (highLevel < this.targetWhite)
		{
			// Example: low 20, high 180 and targetWhite 240 give 220 / 160 = 1.375 before the
			// maxScale cap; the tiny term keeps the divisor non-zero.
			scale = (float)(this.targetWhite - lowLevel) / ((float)(highLevel - lowLevel) + 1E-06f);
			scale = System.Math.Min(scale, this.maxScale);
			ParallelRunner.ParallelForRange(0, total, new Action1<int>((int index) =>
			{
				// lowLevel maps to itself and highLevel to about targetWhite: 180 becomes 160 ×
				// 1.375 + 20 + 0.5 = 240.5, truncated to 240; levels below lowLevel move toward 0
				// and are clamped.
				int stretched = (int)((float)(((int)values[index] - lowLevel) * scale) + (float)lowLevel + 0.5f);
				stretched = GeometryMath.Clamp(stretched, 0, 255);
				// Results are capped at targetWhite rather than at 255.
				if (stretched > this.targetWhite)
				{
					stretched = this.targetWhite;
				}
				values[index] = (byte)stretched;
			}
			));
		}
	}

	private sealed class ColorChannelBuffers
	{
		public byte[] sourceRed;

		public byte[] sourceGreen;

		public byte[] sourceBlue;

		public byte[] lightness;

		public float[] channelA;

		public float[] channelB;

		public byte[] resultRed;

		public byte[] resultGreen;

		public byte[] resultBlue;

		internal void ConvertToHsv(int index)
		{
			float l;
			float a;
			float b;
			ColorConverter2.RgbToLab(this.sourceRed[index], this.sourceGreen[index], this.sourceBlue[index], out l, out a, out b);
			// Scales l by 2.55 into a byte, e.g. 50 becomes 127; ConvertFromHsv divides by 2.55,
			// so lightness is quantized to 256 steps.
			this.lightness[index] = (byte)GeometryMath.Clamp(l * 2.55f, 0f, 255f);
			this.channelA[index] = a;
			this.channelB[index] = b;
		}

		internal void ConvertFromHsv(int index)
		{
			byte red;
			byte green;
			byte blue;
			ColorConverter2.LabToRgb((float)this.lightness[index] / 2.55f, this.channelA[index], this.channelB[index], out red, out green, out blue);
			this.resultRed[index] = red;
			this.resultGreen[index] = green;
			this.resultBlue[index] = blue;
		}
	}

	private sealed class GrayscaleBuffers
	{
		public System.Collections.Generic.IList<int> Source;

		public byte[] Gray;

		public System.Collections.Generic.IList<int> Destination;

		internal void ComputeLuma(int index)
		{
			int argb = this.Source[index];
			byte red = (byte)(argb >> 16);
			byte green = (byte)(argb >> 8);
			byte blue = (byte)argb;
			// Weights 0.299, 0.587 and 0.114 add to 1, so the truncated sum fits in a byte; alpha
			// is ignored.
			this.Gray[index] = (byte)(0.299 * (double)red + 0.587 * (double)green + 0.114 * (double)blue);
		}

		internal void WriteGray(int index)
		{
			byte gray = this.Gray[index];
			// The high bits set alpha fully opaque, so source alpha is dropped; gray goes into
			// red, green and blue alike.
			this.Destination[index] = -16777216 | (int)gray << 16 | (int)gray << 8 | (int)gray;
		}
	}
}
