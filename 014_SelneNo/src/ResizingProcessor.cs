/*
 * Scales one rectangle of packed 32-bit pixels and hands the result to an inner loader. Process
 * maps the source rectangle to target coordinates and splits the pixels into four ushort planes
 * indexed [x, y]. When enlarging, it pads the planes with replicated edge pixels. It then
 * resamples them with a separable filter: a horizontal pass into Intermediate, then a vertical
 * pass into OutputChannels. Finally it crops the padding back out and repacks the pixels. Inside
 * Resample, a single ResampleContext is shared by Parallel.For workers: Rows holds the weight
 * table for the current pass, and Channel selects the plane, so channels are processed one after
 * another. For planes 0–2, taps that mix zero and non-zero values in plane 3 are weighted so that
 * zero-alpha pixels do not pull colour toward black.
 */
using System;
using System.Threading.Tasks;
using SelneNo;

internal sealed class ResizingProcessor : ResizeLoaderBase
{
	private readonly ResizeType resizeType;

	public ResizingProcessor(int pwidth, int pheight, int pwidthInBlocks, int pheightInBlocks, IPartialArgb32PixelLoader ploader, ResizeType presize, BufferPool2 pcachedBlocks)
		: base(pwidth, pheight, pwidthInBlocks, pheightInBlocks, ploader, pcachedBlocks)
	{
		resizeType = presize;
	}

	public override void Process(Rectangle rectAbsolute, int[] decodedBuf, SelneNo.Point topLeftBlock, SelneNo.Point bottomRightBlock)
	{
		Rectangle rectangle = ScaleRectangle(rectAbsolute);
		if (rectangle.Width <= 0 || rectangle.Height <= 0)
		{
			return;
		}
		int left = rectangle.Left;
		int top = rectangle.Top;
		IPartialArgb32PixelLoader innerLoader = GetInnerLoader();
		ResampleFilter2 filter = ResampleFilter2.Create(resizeType);
		int width = rectAbsolute.Width;
		int height = rectAbsolute.Height;
		int width2 = rectangle.Width;
		int height2 = rectangle.Height;
		// Padding is added only when either dimension grows: the filter radius rounded up, so a
		// radius of 1.5 pads 2 pixels on each side.
		int num = ((width2 > width || height2 > height) ? ((int)Math.Ceiling(filter.GetRadius())) : 0);
		// The padded plane is scaled by the same ratio as the visible area. For example, width 10
		// to 20 with padding 2 gives (10 + 4) * 2 = 28 columns, and MergeChannels later crops 4
		// from each side.
		int width3 = (int)Math.Round((double)(width + num * 2) * ((double)width2 / (double)width));
		int height3 = (int)Math.Round((double)(height + num * 2) * ((double)height2 / (double)height));
		ushort[][,] psrc = SplitChannels(decodedBuf, width, height, num);
		ushort[][,] psrc2 = Resample(psrc, width3, height3, filter);
		int[] array = MergeChannels(psrc2, width2, height2);
		Rectangle position = new Rectangle(left, top, width2, height2);
		// The inner loader gets the scaled rectangle, with its Location and its exclusive
		// Right/Bottom as the corner points.
		innerLoader.Process(position, array, position.Location, new SelneNo.Point(position.Right, position.Bottom));
	}

	private static ushort[][,] Resample(ushort[][,] psrc, int pdw, int pdh, ResampleFilter2 pres)
	{
		ResampleContext context = new ResampleContext();
		context.Kernel = pres;
		context.Source = psrc;
		context.TargetWidth = pdw;
		context.TargetHeight = pdh;
		if (context.Source == null || context.Source.Length == 0 || context.TargetWidth < 1 || context.TargetHeight < 1)
		{
			return null;
		}
		// All planes are taken to have channel 0's size; dimension 0 is x and dimension 1 is y.
		context.SourceWidth = context.Source[0].GetLength(0);
		context.SourceHeight = context.Source[0].GetLength(1);
		int num = context.Source.Length;
		context.Intermediate = new ushort[num][,];
		context.OutputChannels = new ushort[num][,];
		context.Channel = 0;
		while (context.Channel < num)
		{
			// The horizontal pass changes only the width, so its output keeps the source height.
			context.Intermediate[context.Channel] = new ushort[context.TargetWidth, context.SourceHeight];
			context.OutputChannels[context.Channel] = new ushort[context.TargetWidth, context.TargetHeight];
			context.Channel++;
		}
		context.HorizontalScale = (double)context.TargetWidth / (double)context.SourceWidth;
		context.VerticalScale = (double)context.TargetHeight / (double)context.SourceHeight;
		context.Rows = new WeightRow[context.TargetWidth];
		// When shrinking, the kernel footprint is widened by 1 / scale so each output pixel covers
		// all the inputs under it. For example, radius 2 at scale 0.5 gives support 4 and
		// KernelWidth floor(9) = 9.
		if (context.HorizontalScale < 1.0)
		{
			DownscaleRowBuilder downscale = new DownscaleRowBuilder();
			downscale.Context = context;
			downscale.Support = downscale.Context.Kernel.GetRadius() / downscale.Context.HorizontalScale;
			downscale.KernelWidth = (int)Math.Floor(2.0 * downscale.Support + 1.0);
			// Each BuildRow call writes only Rows[index], so the parallel iterations do not touch
			// the same entry.
			Parallel.For(0, downscale.Context.TargetWidth, downscale.BuildRow);
		}
		else
		{
			UpscaleRowBuilder upscale = new UpscaleRowBuilder();
			upscale.Context = context;
			upscale.KernelWidth = (int)Math.Floor(2.0 * upscale.Context.Kernel.GetRadius() + 1.0);
			Parallel.For(0, upscale.Context.TargetWidth, upscale.BuildRow);
		}
		// HorizontalPass reads the shared Channel field. Channel changes only between Parallel.For
		// calls, which return after every row finishes, so each pass sees a fixed channel.
		context.Channel = 0;
		while (context.Channel < num)
		{
			Parallel.For(0, context.SourceHeight, context.HorizontalPass);
			context.Channel++;
		}
		// The column weights are replaced with per-target-row weights only after every horizontal
		// pass has used them.
		context.Rows = new WeightRow[context.TargetHeight];
		if (context.VerticalScale < 1.0)
		{
			VerticalDownscaleBuilder vertical = new VerticalDownscaleBuilder();
			vertical.Context = context;
			vertical.Support = vertical.Context.Kernel.GetRadius() / vertical.Context.VerticalScale;
			vertical.KernelWidth = (int)Math.Floor(2.0 * vertical.Support + 1.0);
			Parallel.For(0, vertical.Context.TargetHeight, vertical.BuildRow);
		}
		else
		{
			// When enlarging vertically, the context builds the weights itself with the unscaled
			// kernel.
			Parallel.For(0, context.TargetHeight, context.BuildVerticalWeights);
		}
		context.Channel = 0;
		while (context.Channel < num)
		{
			Parallel.For(0, context.TargetWidth, context.VerticalPass);
			context.Channel++;
		}
		context.Intermediate = null;
		return context.OutputChannels;
	}

	/// <summary>
	/// Weight from taps that fell outside the source or were near zero is spread evenly over the
	/// kept taps, so the row still carries the kernel's full total. For example, 0.2 over 4 taps
	/// adds 0.05 to each tap and 0.2 to Sum.
	/// </summary>
	private static void DistributeRemainder(ref WeightRow pcontrib, double dleft)
	{
		if (dleft == 0.0)
		{
			return;
		}
		for (int num = 0; num < pcontrib.Count; num++)
		{
			pcontrib.Items[num].Value += dleft / (double)pcontrib.Count;
		}
		pcontrib.Sum += dleft;
	}

	/// <summary>
	/// Sums one column of plane cch for the vertical pass. In mixed mode only taps with non-zero
	/// alpha (plane 3) add to arr: pwsum counts those taps, tcount adds up their raw values, and
	/// scount counts the zero-alpha taps.
	/// </summary>
	private static void AccumulateColumn(WeightRow pc, ushort[][,] psrc, int cch, int i, bool bs, ref int pwsum, ref double arr, ref int tcount, ref int scount)
	{
		for (int i2 = 0; i2 < pc.Count; i2++)
		{
			double num = pc.Items[i2].Value;
			if (Math.Abs(num) < 1E-08)
			{
				continue;
			}
			int num2 = pc.Items[i2].Index;
			ushort num3 = psrc[cch][i, num2];
			ushort num4 = psrc[3][i, num2];
			if (bs)
			{
				if (num4 > 0)
				{
					pwsum++;
					arr += (double)num3 * num;
					tcount += num3;
				}
				else
				{
					scount++;
				}
			}
			else
			{
				arr += (double)num3 * num;
			}
		}
	}

	/// <summary>
	/// This is the horizontal counterpart of AccumulateColumn. In mixed mode it adds the weights of
	/// non-zero-alpha taps to wsum, which HorizontalPass then uses as the divisor instead of the
	/// row's full Sum.
	/// </summary>
	private static void AccumulateRow(ushort[][,] psrc, WeightRow pc, int cch, int i, bool bs, ref double wsum, ref double arr)
	{
		for (int num = 0; num < pc.Count; num++)
		{
			double num2 = pc.Items[num].Value;
			if (Math.Abs(num2) < 1E-08)
			{
				continue;
			}
			ushort num3 = psrc[cch][pc.Items[num].Index, i];
			if (bs)
			{
				if (psrc[3][pc.Items[num].Index, i] > 0)
				{
					wsum += num2;
					arr += (double)num3 * num2;
				}
			}
			else
			{
				arr += (double)num3 * num2;
			}
		}
	}

	/// <summary>
	/// When there are both zero-alpha taps (tcount) and non-zero ones (wcount), each zero-alpha tap
	/// is credited with the integer mean of the non-zero tap values times its weight. For example,
	/// values 100 and 200 give a mean of 150, so a tap of weight 0.25 adds 37.5. This keeps the
	/// division by the full Sum balanced.
	/// </summary>
	private static double CompensateTransparent(bool bs, int tcount, int wcount, int sdw, WeightRow pc, ushort[][,] psrc, int i, double scale)
	{
		if (bs && tcount > 0 && wcount > 0)
		{
			int num = sdw / wcount;
			for (int i2 = 0; i2 < pc.Count; i2++)
			{
				double num2 = pc.Items[i2].Value;
				if (!(Math.Abs(num2) < 1E-08))
				{
					int num3 = pc.Items[i2].Index;
					ushort num4 = psrc[3][i, num3];
					if (bs && num4 <= 0)
					{
						scale += (double)num * num2;
					}
				}
			}
		}
		return scale;
	}

	/// <summary>
	/// Returns true as soon as the taps include both a zero and a non-zero alpha. h selects the
	/// [tap, i] layout of the horizontal pass, and false selects the [i, tap] layout of the
	/// vertical pass.
	/// </summary>
	private static bool HasMixedAlpha(ushort[][,] psrc, WeightRow pc, int i, bool h)
	{
		bool flag = false;
		bool flag2 = false;
		bool result = false;
		for (int i2 = 0; i2 < pc.Count; i2++)
		{
			ushort b;
			if (h)
			{
				b = psrc[3][pc.Items[i2].Index, i];
			}
			else
			{
				b = psrc[3][i, pc.Items[i2].Index];
			}
			if (b > 0)
			{
				flag2 = true;
			}
			else
			{
				flag = true;
			}
			if (flag && flag2)
			{
				result = true;
				break;
			}
		}
		return result;
	}

	private static ushort[][,] SplitChannels(int[] pdecodedBuf, int pwidth, int pheight, int amd)
	{
		int num = pwidth + amd * 2;
		int num2 = pheight + amd * 2;
		ushort[][,] array = new ushort[4][,];
		for (int i = 0; i < 4; i++)
		{
			array[i] = new ushort[num, num2];
		}
		for (int j = 0; j < num2; j++)
		{
			// Out-of-range rows and columns are clamped into the source, which replicates edge
			// pixels into the padding. With amd 2, padded indices 0 and 1 both read source index
			// 0.
			int num3 = j - amd;
			if (num3 < 0)
			{
				num3 = 0;
			}
			if (num3 >= pheight)
			{
				num3 = pheight - 1;
			}
			for (int k = 0; k < num; k++)
			{
				int num5 = k - amd;
				if (num5 < 0)
				{
					num5 = 0;
				}
				if (num5 >= pwidth)
				{
					num5 = pwidth - 1;
				}
				int num7 = num3 * pwidth + num5;
				int num8 = pdecodedBuf[num7];
				byte b = (byte)(num8 >> 16);
				byte b2 = (byte)(num8 >> 8);
				byte b3 = (byte)num8;
				byte b4 = (byte)(num8 >> 24);
				// The top byte goes to plane 3, which the resampler treats as alpha; bits 16–23 go
				// to plane 2, bits 8–15 to plane 1 and bits 0–7 to plane 0.
				array[3][k, j] = b4;
				array[2][k, j] = b;
				array[1][k, j] = b2;
				array[0][k, j] = b3;
			}
		}
		return array;
	}

	private static int[] MergeChannels(ushort[][,] psrc, int pw, int ph)
	{
		int num = psrc[0].GetLength(0);
		int num2 = psrc[0].GetLength(1);
		// The crop is centred in the plane: 28 columns cropped to 20 gives an offset of 4.
		int num3 = (int)Math.Round(((double)num - (double)pw) / 2.0);
		int num4 = (int)Math.Round(((double)num2 - (double)ph) / 2.0);
		int[] array = new int[pw * ph];
		int num5 = 0;
		for (int j = 0; j < ph; j++)
		{
			for (int i = 0; i < pw; i++)
			{
				int num6 = i + num3;
				int num8 = j + num4;
				// The filtered planes can hold values above 255 (and negative sums were already
				// clamped to 0), so each value is clamped to a byte before repacking.
				byte b = (byte)Clamp(psrc[3][num6, num8], 0, 255);
				byte b2 = (byte)Clamp(psrc[2][num6, num8], 0, 255);
				byte b3 = (byte)Clamp(psrc[1][num6, num8], 0, 255);
				byte b4 = (byte)Clamp(psrc[0][num6, num8], 0, 255);
				array[num5++] = (b << 24) | (b2 << 16) | (b3 << 8) | b4;
			}
		}
		return array;
	}

	private static int Clamp(int a, int amin, int amax)
	{
		if (a <= amax)
		{
			if (a >= amin)
			{
				return a;
			}
			return amin;
		}
		return amax;
	}

	private sealed class DownscaleRowBuilder
	{
		public int KernelWidth;

		public double Support;

		public ResampleContext Context;

		internal void BuildRow(int index)
		{
			Context.Rows[index].Count = 0;
			Context.Rows[index].Items = new Weight[KernelWidth];
			Context.Rows[index].Sum = 0.0;
			// This is the output pixel's centre in source coordinates; index 0 at scale 0.5 gives
			// 1.0. With support 4, the truncated range is taps -3..5, and taps outside the source
			// go to the remainder.
			double center = (index + 0.5) / Context.HorizontalScale;
			int first = (int)(center - Support);
			int last = (int)(center + Support);
			double remainder = 0.0;
			for (int i = first; i <= last; i++)
			{
				// The distance is converted back to output units, so the kernel keeps its shape
				// while its footprint widens.
				double weight = Context.Kernel.Apply((center - i - 0.5) * Context.HorizontalScale);
				if (Math.Abs(weight) < 1E-08 || i < 0 || i >= Context.SourceWidth)
				{
					remainder += weight;
				}
				else
				{
					Context.Rows[index].Items[Context.Rows[index].Count].Index = i;
					Context.Rows[index].Items[Context.Rows[index].Count].Value = weight;
					Context.Rows[index].Sum += weight;
					Context.Rows[index].Count++;
				}
			}
			DistributeRemainder(ref Context.Rows[index], remainder);
		}
	}

	private sealed class UpscaleRowBuilder
	{
		public int KernelWidth;

		public ResampleContext Context;

		internal void BuildRow(int index)
		{
			Context.Rows[index].Count = 0;
			Context.Rows[index].Items = new Weight[KernelWidth];
			Context.Rows[index].Sum = 0.0;
			double center = (index + 0.5) / Context.HorizontalScale;
			// Upscaling uses Floor/Ceiling around the unscaled radius and evaluates the kernel at
			// the raw source distance.
			int first = (int)Math.Floor(center - Context.Kernel.GetRadius());
			int last = (int)Math.Ceiling(center + Context.Kernel.GetRadius());
			double remainder = 0.0;
			for (int i = first; i <= last; i++)
			{
				double weight = Context.Kernel.Apply(center - i - 0.5);
				if (Math.Abs(weight) < 1E-08 || i < 0 || i >= Context.SourceWidth)
				{
					remainder += weight;
				}
				else
				{
					Context.Rows[index].Items[Context.Rows[index].Count].Index = i;
					Context.Rows[index].Items[Context.Rows[index].Count].Value = weight;
					Context.Rows[index].Sum += weight;
					Context.Rows[index].Count++;
				}
			}
			DistributeRemainder(ref Context.Rows[index], remainder);
		}
	}

	/// <summary>
	/// Holds the state shared by the weight builders and both passes. Rows is indexed by target
	/// column during the horizontal pass and by target row during the vertical pass.
	/// </summary>
	private sealed class ResampleContext
	{
		public WeightRow[] Rows;

		public double HorizontalScale;

		public ResampleFilter2 Kernel;

		public int SourceWidth;

		public int Channel;

		public ushort[][,] Source;

		public ushort[][,] Intermediate;

		public int TargetWidth;

		public double VerticalScale;

		public int SourceHeight;

		public ushort[][,] OutputChannels;

		public int TargetHeight;

		/// <summary>
		/// Filters one source row into every target column of Intermediate for the current Channel.
		/// </summary>
		internal void HorizontalPass(int row)
		{
			for (int x = 0; x < TargetWidth; x++)
			{
				double total = 0.0;
				double weightSum = 0.0;
				bool mixed = false;
				WeightRow weights = Rows[x];
				if (Channel < 3)
				{
					mixed = HasMixedAlpha(Source, weights, row, true);
				}
				AccumulateRow(Source, weights, Channel, row, mixed, ref weightSum, ref total);
				double divisor = (mixed ? weightSum : weights.Sum);
				// Adding 0.5 before truncating rounds the result, and the clamp keeps it within
				// the ushort range.
				Intermediate[Channel][x, row] = (ushort)Clamp((int)(total / divisor + 0.5), 0, 65535);
			}
		}

		internal void BuildVerticalWeights(int index)
		{
			Rows[index].Count = 0;
			// Items is sized from the unscaled kernel width, as in the upscale builder.
			Rows[index].Items = new Weight[(int)Math.Floor(2.0 * Kernel.GetRadius() + 1.0)];
			Rows[index].Sum = 0.0;
			double center = (index + 0.5) / VerticalScale;
			int first = (int)(center - Kernel.GetRadius());
			int last = (int)(center + Kernel.GetRadius());
			double remainder = 0.0;
			for (int i = first; i <= last; i++)
			{
				double weight = Kernel.Apply(center - i - 0.5);
				if (Math.Abs(weight) < 1E-08 || i < 0 || i >= SourceHeight)
				{
					remainder += weight;
				}
				else
				{
					Rows[index].Items[Rows[index].Count].Index = i;
					Rows[index].Items[Rows[index].Count].Value = weight;
					Rows[index].Sum += weight;
					Rows[index].Count++;
				}
			}
			DistributeRemainder(ref Rows[index], remainder);
		}

		/// <summary>
		/// Filters one target column into every target row. Unlike the horizontal pass, it always
		/// divides by the full Sum, after CompensateTransparent has filled in the zero-alpha taps.
		/// </summary>
		internal void VerticalPass(int column)
		{
			for (int y = 0; y < TargetHeight; y++)
			{
				double total = 0.0;
				WeightRow weights = Rows[y];
				bool mixed = false;
				int skipped = 0;
				int counted = 0;
				int valueSum = 0;
				if (Channel < 3)
				{
					mixed = HasMixedAlpha(Intermediate, weights, column, false);
				}
				AccumulateColumn(weights, Intermediate, Channel, column, mixed, ref counted, ref total, ref valueSum, ref skipped);
				total = CompensateTransparent(mixed, skipped, counted, valueSum, weights, Intermediate, column, total);
				ushort value = (ushort)Clamp((int)(total / weights.Sum + 0.5), 0, 65535);
				OutputChannels[Channel][column, y] = value;
			}
		}
	}

	private sealed class VerticalDownscaleBuilder
	{
		public int KernelWidth;

		public double Support;

		public ResampleContext Context;

		internal void BuildRow(int index)
		{
			Context.Rows[index].Count = 0;
			Context.Rows[index].Items = new Weight[KernelWidth];
			Context.Rows[index].Sum = 0.0;
			// This mirrors the horizontal downscale builder, using VerticalScale and SourceHeight.
			double center = (index + 0.5) / Context.VerticalScale;
			int first = (int)(center - Support);
			int last = (int)(center + Support);
			double remainder = 0.0;
			for (int i = first; i <= last; i++)
			{
				double weight = Context.Kernel.Apply((center - i - 0.5) * Context.VerticalScale);
				if (Math.Abs(weight) < 1E-08 || i < 0 || i >= Context.SourceHeight)
				{
					remainder += weight;
				}
				else
				{
					Context.Rows[index].Items[Context.Rows[index].Count].Index = i;
					Context.Rows[index].Items[Context.Rows[index].Count].Value = weight;
					Context.Rows[index].Sum += weight;
					Context.Rows[index].Count++;
				}
			}
			DistributeRemainder(ref Context.Rows[index], remainder);
		}
	}

	/// <summary>
	/// Count is the number of valid entries in Items, which may be fewer than its length. Sum is
	/// their total weight after the remainder is spread.
	/// </summary>
	private struct WeightRow
	{
		public int Count;

		public Weight[] Items;

		public double Sum;
	}

	private struct Weight
	{
		public int Index;

		public double Value;
	}
}
