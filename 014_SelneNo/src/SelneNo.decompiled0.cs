internal sealed class PartialResizer : ResampleFilter, SelneNo.IPartialArgb64PixelLoader, SelneNo.IPartialArgb32PixelLoader
{
	private readonly SelneNo.ResizeType resizeType;

	public PartialResizer(int sourceWidth, int sourceHeight, int newWidth, int newHeight, SelneNo.IPartialArgb32PixelLoader loader, SelneNo.ResizeType resizeType, MemoryTracker memoryTracker)
		: base(sourceWidth, sourceHeight, newWidth, newHeight, loader, memoryTracker)
	{
		this.resizeType = resizeType;
	}

	/// <summary>
	/// Only the 64-bit path is handled; any call through the 32-bit interface throws
	/// NotSupportedException.
	/// </summary>
	public override void Process(SelneNo.Rectangle pixelsRectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end)
	{
		throw new System.NotSupportedException();
	}

	public void Process64(SelneNo.Rectangle pixelsRectangle, long[] pixels, SelneNo.Point start, SelneNo.Point end)
	{
		// The incoming rectangle gives the source size, and the pixels array is read row-major
		// with this width.
		int sourceWidth = pixelsRectangle.Width;
		int sourceHeight = pixelsRectangle.Height;
		SelneNo.Rectangle targetRectangle = AlignRectangle(pixelsRectangle);
		if (targetRectangle.Width > 0 && targetRectangle.Height > 0)
		{
			int targetLeft = targetRectangle.Left;
			int targetTop = targetRectangle.Top;
			// The inner loader has to implement the 64-bit interface, or this cast throws
			// InvalidCastException.
			SelneNo.IPartialArgb64PixelLoader partialArgb64PixelLoader = (SelneNo.IPartialArgb64PixelLoader)GetInnerLoader();
			ResizeKernel kernel = ResizeKernel.CreateForType(resizeType);
			int targetWidth = targetRectangle.Width;
			int targetHeight = targetRectangle.Height;
			// The image counts as enlarging when either dimension grows, even if the other one
			// shrinks.
			bool enlarging = targetWidth > sourceWidth || targetHeight > sourceHeight;
			// When enlarging, the source is padded on every side by the kernel support rounded up,
			// so edge outputs have full windows; e.g. a support of 2 gives margin 2.
			int margin = (enlarging ? ((int)System.Math.Ceiling(kernel.GetSupport())) : 0);
			// The padded size is scaled by the same factor as the image; e.g. source width 10,
			// target 20 and margin 2 give round(14 * 2) = 28, and PackChannels later trims
			// round((28 - 20) / 2) = 4 columns from each side.
			int scaledWidth = (int)System.Math.Round((double)(sourceWidth + margin * 2) * ((double)targetWidth / (double)sourceWidth));
			int scaledHeight = (int)System.Math.Round((double)(sourceHeight + margin * 2) * ((double)targetHeight / (double)sourceHeight));
			// The enlarging flag also inverts alpha while unpacking and inverts it back when
			// packing, so during filtering the alpha > 0 tests work on inverted alpha values.
			long[] resized = PackChannels(ResizeChannels(UnpackChannels(pixels, sourceWidth, sourceHeight, margin, enlarging), scaledWidth, scaledHeight, kernel), targetWidth, targetHeight, enlarging);
			SelneNo.Rectangle area = new SelneNo.Rectangle(targetLeft, targetTop, targetWidth, targetHeight);
			// The end point is the exclusive bottom-right corner of the target area.
			partialArgb64PixelLoader.Process64(area, resized, area.Location, new SelneNo.Point(area.Right, area.Bottom));
		}
	}

	/// <summary>
	/// Resizes every plane in two passes: columns first into an intermediate of targetWidth by
	/// sourceHeight, then rows into targetWidth by targetHeight. Returns null for an empty channel
	/// array or a target size below 1.
	/// </summary>
	private static int[][,] ResizeChannels(int[][,] source, int targetWidth, int targetHeight, ResizeKernel kernel)
	{
		PartialResizer.ResizeContext context = new PartialResizer.ResizeContext();
		context.kernel = kernel;
		context.source = source;
		context.targetWidth = targetWidth;
		context.targetHeight = targetHeight;
		if (context.source == null || context.source.Length == 0 || context.targetWidth < 1 || context.targetHeight < 1)
		{
			return null;
		}
		// All planes are taken to have the size of plane 0, indexed [x, y].
		context.sourceWidth = context.source[0].GetLength(0);
		context.sourceHeight = context.source[0].GetLength(1);
		int channelCount = context.source.Length;
		context.intermediate = new int[channelCount][,];
		context.result = new int[channelCount][,];
		context.channel = 0;
		while (context.channel < channelCount)
		{
			context.intermediate[context.channel] = new int[context.targetWidth, context.sourceHeight];
			context.result[context.channel] = new int[context.targetWidth, context.targetHeight];
			context.channel++;
		}
		context.scaleX = (double)context.targetWidth / (double)context.sourceWidth;
		context.scaleY = (double)context.targetHeight / (double)context.sourceHeight;
		context.weights = new PartialResizer.KernelWeights[context.targetWidth];
		// When shrinking, the builder widens the support by 1 / scaleX and evaluates the kernel on
		// distances multiplied by scaleX; e.g. scaleX 0.5 and support 2 give support 4 and room
		// for floor(2 * 4 + 1) = 9 taps.
		if (context.scaleX < 1.0)
		{
			PartialResizer.HorizontalKernelBuilder horizontalBuilder = new PartialResizer.HorizontalKernelBuilder();
			horizontalBuilder.context = context;
			horizontalBuilder.support = horizontalBuilder.context.kernel.GetSupport() / horizontalBuilder.context.scaleX;
			ParallelRunner.ParallelForRange(0, horizontalBuilder.context.targetWidth, new Action1<int>(horizontalBuilder.BuildRow));
		}
		else
		{
			ParallelRunner.ParallelForRange(0, context.targetWidth, new Action1<int>(context.BuildHorizontalWeights));
		}
		// One task per channel; each task reads the column weights that were just built, so this
		// step must come after the weight construction.
		ParallelRunner.ParallelForRange(0, channelCount, new Action1<int>(context.FilterColumns));
		// The same context field is reused for the row weights, which replaces the column weights
		// that FilterColumns reads.
		context.weights = new PartialResizer.KernelWeights[context.targetHeight];
		if (context.scaleY < 1.0)
		{
			PartialResizer.VerticalKernelBuilder verticalBuilder = new PartialResizer.VerticalKernelBuilder();
			verticalBuilder.context = context;
			verticalBuilder.support = verticalBuilder.context.kernel.GetSupport() / verticalBuilder.context.scaleY;
			ParallelRunner.ParallelForRange(0, verticalBuilder.context.targetHeight, new Action1<int>(verticalBuilder.BuildRow));
		}
		else
		{
			ParallelRunner.ParallelForRange(0, context.targetHeight, new Action1<int>(context.BuildVerticalWeights));
		}
		// The row pass does not divide by the weight total; it only multiplies by this gain, which
		// is scaleY when shrinking (0.5 when halving) and 1 otherwise.
		context.verticalGain = ((!(context.scaleY < 1.0)) ? 1.0 : context.scaleY);
		ParallelRunner.ParallelForRange(0, channelCount, new Action1<int>(context.FilterRows));
		// The intermediate planes are released once the row pass has consumed them.
		context.intermediate = null;
		return context.result;
	}

	/// <summary>
	/// Spreads the weight of dropped taps evenly over the kept taps and adds it to the total; e.g.
	/// 3 kept taps with 0.3 lost each gain 0.1. With no kept taps, the loop does nothing but the
	/// total still grows.
	/// </summary>
	private static void DistributeLostWeight(ref PartialResizer.KernelWeights weights, double lostWeight)
	{
		if (lostWeight == 0.0)
		{
			return;
		}
		int i;
		for (i = 0; i < weights.count; i++)
		{
			weights.taps[i].weight += lostWeight / (double)weights.count;
		}
		weights.total += lostWeight;
	}

	/// <summary>
	/// Sums weighted values of one column at the tap rows. In alpha-aware mode only taps with alpha
	/// &gt; 0 add to sum; they also add their unweighted value to opaqueSum and to opaqueCount,
	/// while the other taps only raise transparentCount.
	/// </summary>
	private static void AccumulateVertical(PartialResizer.KernelWeights weights, int[][,] channels, int channel, int column, bool alphaAware, ref int opaqueCount, ref double sum, ref long opaqueSum, ref int transparentCount)
	{
		int i;
		for (i = 0; i < weights.count; i++)
		{
			double weight = weights.taps[i].weight;
			// Taps with |weight| below 1E-08 are skipped and do not count as either opaque or
			// transparent.
			if (!(System.Math.Abs(weight) < 1E-08))
			{
				int row = weights.taps[i].index;
				int value = channels[channel][column, row];
				// Alpha always comes from plane 3, including when plane 3 itself is the plane
				// being filtered.
				int alpha = channels[3][column, row];
				if (alphaAware)
				{
					if (alpha > 0)
					{
						opaqueCount++;
						sum += (double)value * weight;
						opaqueSum += value;
					}
					else
					{
						transparentCount++;
					}
				}
				else
				{
					sum += (double)value * weight;
				}
			}
		}
	}

	/// <summary>
	/// Horizontal version of the accumulation: in alpha-aware mode only taps with alpha &gt; 0
	/// contribute, and their weights are summed into opaqueWeight, which the caller then uses as
	/// the divisor instead of the full total.
	/// </summary>
	private static void AccumulateHorizontal(int[][,] channels, PartialResizer.KernelWeights weights, int channel, int row, bool alphaAware, ref double opaqueWeight, ref double sum)
	{
		int i;
		for (i = 0; i < weights.count; i++)
		{
			double weight = weights.taps[i].weight;
			if (!(System.Math.Abs(weight) < 1E-08))
			{
				int value = channels[channel][weights.taps[i].index, row];
				if (alphaAware)
				{
					if (channels[3][weights.taps[i].index, row] > 0)
					{
						opaqueWeight += weight;
						sum += (double)value * weight;
					}
				}
				else
				{
					sum += (double)value * weight;
				}
			}
		}
	}

	/// <summary>
	/// Used by the row pass. For each non-transparent tap with weight, this adds the integer mean
	/// of the opaque values times that tap's weight; e.g. opaque values 100 and 200 give 150, and a
	/// transparent tap of weight 0.2 adds 30. Nothing changes unless both counts are positive.
	/// </summary>
	private static double CompensateTransparent(bool alphaAware, int transparentCount, int opaqueCount, long opaqueSum, PartialResizer.KernelWeights weights, int[][,] channels, int column, double sum)
	{
		if (alphaAware && transparentCount > 0 && opaqueCount > 0)
		{
			long average = opaqueSum / opaqueCount;
			int i;
			for (i = 0; i < weights.count; i++)
			{
				double weight = weights.taps[i].weight;
				if (!(System.Math.Abs(weight) < 1E-08))
				{
					int row = weights.taps[i].index;
					int alpha = channels[3][column, row];
					if (alphaAware && alpha <= 0)
					{
						sum += (double)average * weight;
					}
				}
			}
		}
		return sum;
	}

	/// <summary>
	/// Reports true as soon as the window holds one sample with alpha &gt; 0 and one with alpha
	/// &lt;= 0. It checks every tap, including near-zero ones, and returns false for an empty
	/// window.
	/// </summary>
	private static bool HasMixedAlpha(int[][,] channels, PartialResizer.KernelWeights weights, int line, bool horizontal)
	{
		bool hasTransparent = false;
		bool hasOpaque = false;
		bool result = false;
		int i;
		for (i = 0; i < weights.count; i++)
		{
			int alpha;
			// Horizontal windows run along x at a fixed row ([tap, line]); vertical windows run
			// along y at a fixed column ([line, tap]).
			if (horizontal)
			{
				alpha = channels[3][weights.taps[i].index, line];
			}
			else
			{
				alpha = channels[3][line, weights.taps[i].index];
			}
			if (alpha > 0)
			{
				hasOpaque = true;
			}
			else
			{
				hasTransparent = true;
			}
			if (hasTransparent && hasOpaque)
			{
				result = true;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Produces planes 0 to 3 holding blue, green, red and alpha, each of padded size, with one
	/// parallel call per padded row.
	/// </summary>
	private static int[][,] UnpackChannels(long[] pixels, int width, int height, int margin, bool invertAlpha)
	{
		PartialResizer.Argb64Unpacker unpacker = new PartialResizer.Argb64Unpacker();
		unpacker.margin = margin;
		unpacker.sourceHeight = height;
		unpacker.sourceWidth = width;
		unpacker.pixels = pixels;
		unpacker.inverted = invertAlpha;
		unpacker.paddedWidth = unpacker.sourceWidth + unpacker.margin * 2;
		int paddedHeight = unpacker.sourceHeight + unpacker.margin * 2;
		unpacker.channels = new int[4][,];
		int i;
		for (i = 0; i < 4; i++)
		{
			unpacker.channels[i] = new int[unpacker.paddedWidth, paddedHeight];
		}
		ParallelRunner.ParallelForRange(0, paddedHeight, new Action1<int>(unpacker.UnpackRow));
		return unpacker.channels;
	}

	/// <summary>
	/// Copies a centred width by height window out of the scaled planes into a row-major long
	/// array; the offsets are rounded half differences, which for enlarging equal the scaled
	/// margin.
	/// </summary>
	private static long[] PackChannels(int[][,] channels, int width, int height, bool invertAlpha)
	{
		PartialResizer.Argb64Packer packer = new PartialResizer.Argb64Packer();
		packer.width = width;
		packer.channels = channels;
		packer.inverted = invertAlpha;
		int scaledWidth = packer.channels[0].GetLength(0);
		int scaledHeight = packer.channels[0].GetLength(1);
		packer.offsetX = (int)System.Math.Round(((double)scaledWidth - (double)packer.width) / 2.0);
		packer.offsetY = (int)System.Math.Round(((double)scaledHeight - (double)height) / 2.0);
		packer.packed = new long[packer.width * height];
		ParallelRunner.ParallelForRange(0, height, new Action1<int>(packer.PackRow));
		return packer.packed;
	}

	/// <summary>
	/// Builds row weights for a shrinking horizontal scale, where the support is already widened by
	/// 1 / scaleX.
	/// </summary>
	private sealed class HorizontalKernelBuilder
	{
		public double support;

		public PartialResizer.ResizeContext context;

		public HorizontalKernelBuilder()
		{
		}

		internal void BuildRow(int index)
		{
			context.weights[index].count = 0;
			// The tap capacity is floor(2 * support + 1), and count tracks how many taps are used.
			context.weights[index].taps = new PartialResizer.KernelTap[(int)System.Math.Floor(2.0 * support + 1.0)];
			context.weights[index].total = 0.0;
			// Maps the centre of the output pixel into source coordinates; e.g. index 3 with
			// scaleX 0.5 gives 7.
			double center = (index + 0.5) / context.scaleX;
			// The int cast truncates toward zero, so a negative start such as -1.5 becomes -1, not
			// -2.
			int first = (int)(center - support);
			int last = (int)(center + support);
			double lostWeight = 0.0;
			for (int sourceIndex = first; sourceIndex <= last; sourceIndex++)
			{
				// Multiplying by scaleX measures the distance in output pixels, which stretches
				// the kernel across the wider source window.
				double weight = context.kernel.Weight((center - sourceIndex - 0.5) * context.scaleX);
				// Near-zero taps and taps outside the source width are not stored; their weight
				// goes into lostWeight and is redistributed below.
				if (System.Math.Abs(weight) < 1E-08 || sourceIndex < 0 || sourceIndex >= context.sourceWidth)
				{
					lostWeight += weight;
				}
				else
				{
					context.weights[index].taps[context.weights[index].count].index = sourceIndex;
					context.weights[index].taps[context.weights[index].count].weight = weight;
					context.weights[index].total += weight;
					context.weights[index].count++;
				}
			}
			PartialResizer.DistributeLostWeight(ref context.weights[index], lostWeight);
		}
	}

	/// <summary>
	/// Shared state for the two filter passes; the weights array holds column weights during the
	/// first pass and row weights during the second.
	/// </summary>
	private sealed class ResizeContext
	{
		public PartialResizer.KernelWeights[] weights;

		public double scaleX;

		public ResizeKernel kernel;

		public int sourceWidth;

		public int[][,] source;

		/// <summary>
		/// Sized targetWidth by sourceHeight; the column pass writes it and the row pass reads it.
		/// </summary>
		public int[][,] intermediate;

		public int targetWidth;

		public int sourceHeight;

		public double scaleY;

		/// <summary>
		/// Used only as the loop counter that allocates the planes.
		/// </summary>
		public int channel;

		public double verticalGain;

		public int[][,] result;

		public int targetHeight;

		public ResizeContext()
		{
		}

		/// <summary>
		/// Column weights for an unchanged or enlarging horizontal scale use the plain kernel
		/// support and unscaled distances. For example, scaleX 2, index 0 and support 2 give centre
		/// 0.25 and a range from floor(-1.75) = -2 to ceil(2.25) = 3, and taps -2 and -1 become
		/// lost weight.
		/// </summary>
		internal void BuildHorizontalWeights(int index)
		{
			weights[index].count = 0;
			weights[index].taps = new PartialResizer.KernelTap[(int)System.Math.Floor(2.0 * kernel.GetSupport() + 1.0)];
			weights[index].total = 0.0;
			double center = (index + 0.5) / scaleX;
			int first = (int)System.Math.Floor(center - kernel.GetSupport());
			int last = (int)System.Math.Ceiling(center + kernel.GetSupport());
			double lostWeight = 0.0;
			for (int sourceIndex = first; sourceIndex <= last; sourceIndex++)
			{
				double weight = kernel.Weight(center - sourceIndex - 0.5);
				if (System.Math.Abs(weight) < 1E-08 || sourceIndex < 0 || sourceIndex >= sourceWidth)
				{
					lostWeight += weight;
				}
				else
				{
					weights[index].taps[weights[index].count].index = sourceIndex;
					weights[index].taps[weights[index].count].weight = weight;
					weights[index].total += weight;
					weights[index].count++;
				}
			}
			PartialResizer.DistributeLostWeight(ref weights[index], lostWeight);
		}

		/// <summary>
		/// For each source row and output column this yields one intermediate value. Planes 0 to 2
		/// become alpha-aware over mixed windows and are divided by the opaque weight; plane 3 is
		/// always divided by the full total. The result is clamped to the int range.
		/// </summary>
		internal void FilterColumns(int channelIndex)
		{
			for (int y = 0; y < sourceHeight; y++)
			{
				for (int x = 0; x < targetWidth; x++)
				{
					double sum = 0.0;
					double opaqueWeight = 0.0;
					bool alphaAware = false;
					PartialResizer.KernelWeights kernelWeights = weights[x];
					if (channelIndex < 3)
					{
						alphaAware = PartialResizer.HasMixedAlpha(source, kernelWeights, y, true);
					}
					PartialResizer.AccumulateHorizontal(source, kernelWeights, channelIndex, y, alphaAware, ref opaqueWeight, ref sum);
					double norm = (alphaAware ? opaqueWeight : kernelWeights.total);
					intermediate[channelIndex][x, y] = (int)System.Math.Min(System.Math.Max(sum / norm, -2147483648.0), 2147483647.0);
				}
			}
		}

		/// <summary>
		/// Row weights for an unchanged or enlarging vertical scale, bounded by truncating casts as
		/// in the shrinking builders.
		/// </summary>
		internal void BuildVerticalWeights(int index)
		{
			weights[index].count = 0;
			weights[index].taps = new PartialResizer.KernelTap[(int)System.Math.Floor(2.0 * kernel.GetSupport() + 1.0)];
			weights[index].total = 0.0;
			double center = (index + 0.5) / scaleY;
			int first = (int)(center - kernel.GetSupport());
			int last = (int)(center + kernel.GetSupport());
			double lostWeight = 0.0;
			for (int sourceIndex = first; sourceIndex <= last; sourceIndex++)
			{
				double weight = kernel.Weight(center - sourceIndex - 0.5);
				if (System.Math.Abs(weight) < 1E-08 || sourceIndex < 0 || sourceIndex >= sourceHeight)
				{
					lostWeight += weight;
				}
				else
				{
					weights[index].taps[weights[index].count].index = sourceIndex;
					weights[index].taps[weights[index].count].weight = weight;
					weights[index].total += weight;
					weights[index].count++;
				}
			}
			PartialResizer.DistributeLostWeight(ref weights[index], lostWeight);
		}

		/// <summary>
		/// Filters each intermediate column vertically. Colour planes over mixed windows accumulate
		/// only opaque taps and fill the transparent taps with the opaque mean; the sum is then
		/// scaled by verticalGain and clamped to the int range.
		/// </summary>
		internal void FilterRows(int channelIndex)
		{
			for (int x = 0; x < targetWidth; x++)
			{
				for (int y = 0; y < targetHeight; y++)
				{
					double sum = 0.0;
					PartialResizer.KernelWeights kernelWeights = weights[y];
					bool alphaAware = false;
					int transparentCount = 0;
					int opaqueCount = 0;
					long opaqueSum = 0L;
					if (channelIndex < 3)
					{
						alphaAware = PartialResizer.HasMixedAlpha(intermediate, kernelWeights, x, false);
					}
					PartialResizer.AccumulateVertical(kernelWeights, intermediate, channelIndex, x, alphaAware, ref opaqueCount, ref sum, ref opaqueSum, ref transparentCount);
					sum = PartialResizer.CompensateTransparent(alphaAware, transparentCount, opaqueCount, opaqueSum, kernelWeights, intermediate, x, sum);
					int value = (int)System.Math.Min(System.Math.Max(sum * verticalGain, -2147483648.0), 2147483647.0);
					result[channelIndex][x, y] = value;
				}
			}
		}
	}

	private sealed class Argb64Packer
	{
		public int width;

		public int offsetX;

		public int offsetY;

		public int[][,] channels;

		public bool inverted;

		public long[] packed;

		public Argb64Packer()
		{
		}

		/// <summary>
		/// Clamps each plane to 0..65535, undoes the alpha inversion when set, and packs alpha,
		/// red, green and blue into bits 48, 32, 16 and 0.
		/// </summary>
		internal void PackRow(int row)
		{
			int rowStart = row * width;
			for (int column = 0; column < width; column++)
			{
				int x = column + offsetX;
				int y = row + offsetY;
				ushort alpha = (ushort)System.Math.Min(System.Math.Max(channels[3][x, y], 0), 65535);
				ushort red = (ushort)System.Math.Min(System.Math.Max(channels[2][x, y], 0), 65535);
				ushort green = (ushort)System.Math.Min(System.Math.Max(channels[1][x, y], 0), 65535);
				ushort blue = (ushort)System.Math.Min(System.Math.Max(channels[0][x, y], 0), 65535);
				if (inverted)
				{
					alpha = (ushort)~alpha;
				}
				packed[rowStart + column] = ((long)alpha << 48) | ((long)red << 32) | ((long)green << 16) | blue;
			}
		}
	}

	/// <summary>
	/// Vertical counterpart of HorizontalKernelBuilder, used when scaleY &lt; 1, with distances
	/// multiplied by scaleY.
	/// </summary>
	private sealed class VerticalKernelBuilder
	{
		public double support;

		public PartialResizer.ResizeContext context;

		public VerticalKernelBuilder()
		{
		}

		internal void BuildRow(int index)
		{
			context.weights[index].count = 0;
			context.weights[index].taps = new PartialResizer.KernelTap[(int)System.Math.Floor(2.0 * support + 1.0)];
			context.weights[index].total = 0.0;
			double center = (index + 0.5) / context.scaleY;
			int first = (int)(center - support);
			int last = (int)(center + support);
			double lostWeight = 0.0;
			for (int sourceIndex = first; sourceIndex <= last; sourceIndex++)
			{
				double weight = context.kernel.Weight((center - sourceIndex - 0.5) * context.scaleY);
				if (System.Math.Abs(weight) < 1E-08 || sourceIndex < 0 || sourceIndex >= context.sourceHeight)
				{
					lostWeight += weight;
				}
				else
				{
					context.weights[index].taps[context.weights[index].count].index = sourceIndex;
					context.weights[index].taps[context.weights[index].count].weight = weight;
					context.weights[index].total += weight;
					context.weights[index].count++;
				}
			}
			PartialResizer.DistributeLostWeight(ref context.weights[index], lostWeight);
		}
	}

	private sealed class Argb64Unpacker
	{
		public int margin;

		public int sourceHeight;

		public int sourceWidth;

		public long[] pixels;

		public bool inverted;

		public int[][,] channels;

		public int paddedWidth;

		public Argb64Unpacker()
		{
		}

		/// <summary>
		/// Fills one padded row. Coordinates are clamped into the source, so the margin repeats
		/// edge pixels; e.g. with margin 2, padded rows 0, 1 and 2 all read source row 0.
		/// </summary>
		internal void UnpackRow(int row)
		{
			int sourceRow = row - margin;
			if (sourceRow < 0)
			{
				sourceRow = 0;
			}
			if (sourceRow >= sourceHeight)
			{
				sourceRow = sourceHeight - 1;
			}
			for (int column = 0; column < paddedWidth; column++)
			{
				int sourceColumn = column - margin;
				if (sourceColumn < 0)
				{
					sourceColumn = 0;
				}
				if (sourceColumn >= sourceWidth)
				{
					sourceColumn = sourceWidth - 1;
				}
				long pixel = pixels[sourceRow * sourceWidth + sourceColumn];
				// The casts to ushort keep the low 16 bits of each shifted field.
				ushort red = (ushort)(pixel >> 32);
				ushort green = (ushort)(pixel >> 16);
				ushort blue = (ushort)pixel;
				ushort alpha = (ushort)(pixel >> 48);
				if (inverted)
				{
					alpha = (ushort)~alpha;
				}
				channels[3][column, row] = alpha;
				channels[2][column, row] = red;
				channels[1][column, row] = green;
				channels[0][column, row] = blue;
			}
		}
	}

	/// <summary>
	/// One kernel tap: a source index along the filtered axis and its weight.
	/// </summary>
	private struct KernelTap
	{
		public int index;

		public double weight;
	}

	/// <summary>
	/// Weights for one output position; taps can have more capacity than count, and total is the
	/// sum of the kept weights plus any redistributed lost weight.
	/// </summary>
	private struct KernelWeights
	{
		public int count;

		public PartialResizer.KernelTap[] taps;

		public double total;
	}
}
/// <summary>
/// Holds mutable data for one processing step: an index, a zip entry, an error code, a name and
/// begin and end positions.
/// </summary>
internal class ProcessEventArgs : System.EventArgs
{
	private int index;

	private bool marked;

	private ZipEntry source;

	private ErrorCode target;

	private string name;

	private long beginPosition;

	private long endPosition;

	internal ProcessEventArgs()
	{
	}

	internal ProcessEventArgs(string name, ErrorCode target)
	{
		this.name = name;
		this.target = target;
	}

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}

	public ZipEntry GetSource()
	{
		return source;
	}

	public void SetSource(ZipEntry value)
	{
		source = value;
	}

	public bool IsMarked()
	{
		return marked;
	}

	public void Mark(bool value)
	{
		// Marking is sticky: passing false never clears a flag that is already set.
		marked |= value;
	}

	public ErrorCode GetTarget()
	{
		return target;
	}

	public void SetTarget(ErrorCode value)
	{
		target = value;
	}

	public string GetName()
	{
		return name;
	}

	public void SetName(string value)
	{
		name = value;
	}

	public long GetBeginPosition()
	{
		return beginPosition;
	}

	public void SetBeginPosition(long value)
	{
		beginPosition = value;
	}

	public long GetEndPosition()
	{
		return endPosition;
	}

	public void SetEndPosition(long value)
	{
		endPosition = value;
	}
}
internal abstract class ResolverBase2 : PropertyRule
{
	protected ResolverBase2()
	{
	}

	/// <summary>
	/// Depths 44, 45 and 46 become a NumericValue with the node weight and codes 28, 29 and 30; any
	/// other depth throws the exception built by ErrorFactory.azbe.
	/// </summary>
	public override ValueCodeBase Resolve(INodeTree node, StyleResolver resolver)
	{
		return node.GetDepth() switch
		{
			44 => new NumericValue(node.GetWeight(), 28), 
			45 => new NumericValue(node.GetWeight(), 29), 
			46 => new NumericValue(node.GetWeight(), 30), 
			_ => throw ErrorFactory.azbe(node.GetDepth()), 
		};
	}
}
internal abstract class LookupResolverBase : RecordFactoryBase
{
	public abstract NamedDictionary<ValueCodeBase> GetTable();

	protected LookupResolverBase()
	{
	}

	/// <summary>
	/// Depth 12 returns a fixed shared value, and depth 35 looks up the node label in the subclass
	/// table. Every other depth goes to the base resolver.
	/// </summary>
	public override ValueCodeBase Resolve(INodeTree node, StyleResolver resolver)
	{
		switch (node.GetDepth())
		{
		case 12:
			return CssValues.CssValueSet.atzb;
		case 35:
		{
			ValueCodeBase value = GetTable().Get(node.GetLabel());
			if (value == null)
			{
				// A label that is missing from the table throws instead of returning null.
				throw CreateName(node.GetLabel());
			}
			return value;
		}
		default:
			return base.Resolve(node, resolver);
		}
	}
}
internal abstract class FormFieldSerializerBase : NodeSerializerBase
{
	protected abstract void WriteFieldOptions(Aspose.Rendering.GarmenixFormField field, LazyStreamReader stream);

	protected abstract void WriteFieldExtras(Aspose.Rendering.GarmenixFormField field, LazyStreamReader stream);

	protected abstract void ReadFieldExtras(Aspose.Rendering.GarmenixFormField field, GarmenixNodeReader reader);

	protected abstract Aspose.Rendering.GarmenixFormField CreateField();

	protected FormFieldSerializerBase()
	{
	}

	/// <summary>
	/// Writes five named field values, then the subclass options, then an optional canvas frame, a
	/// point value and the subclass extras, in that order.
	/// </summary>
	protected override void WriteContent(Aspose.Rendering.GarmenixNode node, LazyStreamReader stream)
	{
		// The node must be a form field; otherwise the as-cast gives null and the next line throws
		// NullReferenceException.
		Aspose.Rendering.GarmenixFormField garmenixFormField = node as Aspose.Rendering.GarmenixFormField;
		stream.Reader().aylc(StringTable.GetString(1523055121), garmenixFormField.dpqh());
		stream.Reader().aylc(StringTable.GetString(1522550501), garmenixFormField.dpqj());
		stream.Reader().aylc(StringTable.GetString(1522550485), garmenixFormField.dpqn());
		stream.Reader().aylc(StringTable.GetString(1522550488), garmenixFormField.dpql());
		stream.Reader().aylc(StringTable.GetString(1522550452), garmenixFormField.dpqd());
		WriteFieldOptions(garmenixFormField, stream);
		// The canvas subtree is written inside its own named frame only when dpql() is true and
		// dpqp() is non-null, and ayky closes that frame.
		if (garmenixFormField.dpql() && garmenixFormField.dpqp() != null)
		{
			stream.Reader().aykw(StringTable.GetString(1522550438));
			WriteTree(garmenixFormField.dpqp(), stream);
			stream.Reader().ayky();
		}
		stream.Reader().ayla(StringTable.GetString(1522739171), garmenixFormField.dpqf());
		WriteFieldExtras(garmenixFormField, stream);
	}

	/// <summary>
	/// Writes the node with the serializer that stream.cwjz picks for it, recurses into the
	/// children of composite nodes, and closes the node only after all of its children.
	/// </summary>
	private void WriteTree(Aspose.Rendering.GarmenixNode node, LazyStreamReader stream)
	{
		stream.cwjz(node).WriteNode(node, stream);
		Aspose.Rendering.GarmenixCompositeNode garmenixCompositeNode = node as Aspose.Rendering.GarmenixCompositeNode;
		if (garmenixCompositeNode != null)
		{
			WriteTree(garmenixCompositeNode, stream);
		}
		stream.Reader().ayky();
	}

	private void WriteTree(Aspose.Rendering.GarmenixCompositeNode node, LazyStreamReader stream)
	{
		int index = 0;
		while (index < node.ChildCount())
		{
			WriteTree(node[index], stream);
			index++;
		}
	}

	/// <summary>
	/// Uses the first binding of the named frame as the canvas; a binding of another type is passed
	/// on as null.
	/// </summary>
	internal void ReadCanvas(Aspose.Rendering.GarmenixFormField field, GarmenixNodeReader reader)
	{
		if (reader.TryFindFrame(StringTable.GetString(1522550438), out NodeContext result) && result.HasBindings())
		{
			field.dpqq(result.FirstBinding() as Aspose.Rendering.GarmenixCanvas);
		}
	}

	/// <summary>
	/// Starts from the subclass's new field and sets only the values the reader finds, so any
	/// missing key leaves that property at the field's default.
	/// </summary>
	protected override Aspose.Rendering.GarmenixNode CreateNode(GarmenixNodeReader reader)
	{
		Aspose.Rendering.GarmenixFormField garmenixFormField = CreateField();
		if (reader.TryReadString(StringTable.GetString(1523055121), out string result))
		{
			garmenixFormField.dpqi(result);
		}
		if (reader.TryReadBoolean(StringTable.GetString(1522550501), out bool result2))
		{
			garmenixFormField.dpqk(result2);
		}
		if (reader.TryReadString(StringTable.GetString(1522550485), out string result3))
		{
			garmenixFormField.dpqo(result3);
		}
		if (reader.cxeb(StringTable.GetString(1522550452), out float result4))
		{
			garmenixFormField.dpqe(result4);
		}
		if (reader.cxel(StringTable.GetString(1522739171), out System.Drawing.PointF result5))
		{
			garmenixFormField.dpqg(result5);
		}
		ReadCanvas(garmenixFormField, reader);
		ReadFieldExtras(garmenixFormField, reader);
		return garmenixFormField;
	}
}
internal class KnownNamesRegistry : EncodedNameList
{
	/// <summary>
	/// Registers two fixed names from the string table.
	/// </summary>
	public KnownNamesRegistry()
	{
		items.AddRange(new string[2]
		{
			StringTable.GetString(1522947530),
			StringTable.GetString(1522947177)
		});
	}
}
internal sealed class ShortTableRecord : RecordBase
{
	private int columnCount;

	private int rowLength;

	private System.Collections.Generic.List<ItemCollection3> entries = new System.Collections.Generic.List<ItemCollection3>();

	internal ShortTableRecord(long offset, int columnCount, int rowLength)
		: base(offset)
	{
		this.columnCount = columnCount;
		this.rowLength = rowLength;
	}

	public int GetColumnCount()
	{
		return columnCount;
	}

	public ItemCollection3 GetEntry(int index)
	{
		return entries[index];
	}

	/// <summary>
	/// Seeks to size, checks that the stored uint16 count equals columnCount, and then reads count
	/// rows of rowLength uint16 values each.
	/// </summary>
	internal override void ReadBody(BigEndianReader5 reader)
	{
		reader.Seek(size);
		int count = reader.ReadUInt16();
		if (count != columnCount)
		{
			throw new PipelineException(string.Format(StringTable.GetString(1522870440), count, columnCount));
		}
		System.Collections.Generic.List<System.Collections.Generic.List<ushort>> rows = new System.Collections.Generic.List<System.Collections.Generic.List<ushort>>();
		for (int i = 0; i < count; i++)
		{
			System.Collections.Generic.List<ushort> row = new System.Collections.Generic.List<ushort>();
			for (int j = 0; j < rowLength; j++)
			{
				ushort value = reader.ReadUInt16();
				row.Add(value);
				// A zero value inside any row aborts the read with an exception that reports size.
				if (value == 0)
				{
					throw new cah(string.Format(StringTable.GetString(1522871079), size));
				}
			}
			rows.Add(row);
		}
		// Entries are created only after all rows have been read, so each one gets the reader at
		// the position just past the last row.
		for (int k = 0; k < count; k++)
		{
			entries.Add(new ItemCollection3(size, rowLength, rows[k], reader));
		}
	}
}
internal sealed class ChainedPathMatcher : BinaryExpressionBase
{
	public ChainedPathMatcher(ITextSearcher first, ITextSearcher second)
		: base(first, second)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetText()
	{
		return GetFirstOperand().GetText() + StringTable.GetString(1522931482) + GetSecondOperand().GetText();
	}

	/// <summary>
	/// The name has to match the second operand. The code then walks up the owner chain while each
	/// owner's kind is Element and succeeds if the first operand matches any of those owners; the
	/// walk stops at the first owner of another kind.
	/// </summary>
	public override bool Matches(IScopedConfig config, string name)
	{
		if (!GetSecondOperand().Matches(config, name))
		{
			return false;
		}
		ITextSearcher searcher = GetFirstOperand();
		for (IConfigNode node = config.GetOwner(); node != null; node = node.GetOwner())
		{
			if (node.GetParent() != NodeKind2.Element)
			{
				break;
			}
			if (searcher.Matches((IScopedConfig)node, null))
			{
				return true;
			}
		}
		return false;
	}
}
internal sealed class NodeSection : EntityBase, IFontResolver, IPacket
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private IChildCollector childCollector;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ItemCollection2 items;

	public NodeSection(ExecutionScope2 scope, IPacket packet)
		: base(scope, packet, 4)
	{
		childCollector = new IChildCollector(scope);
		items = new ItemCollection2();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetPayload()
	{
		return string.Format(StringTable.GetString(1522949022), GetSharedState().GetSummary(), GetFontMetrics());
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override void SetPayload(string value)
	{
		throw new System.NotSupportedException();
	}

	/// <summary>
	/// Returns the same collection that GetSharedState returns.
	/// </summary>
	IStringList IFontResolver.GetFontFamily()
	{
		return items;
	}

	public ItemCollection2 GetSharedState()
	{
		return items;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public IIndexedCollection2 GetFontMetrics()
	{
		return childCollector;
	}

	public long MeasureText(string text, long size)
	{
		throw new System.NotSupportedException();
	}

	public void SetSize(long size)
	{
		throw new System.NotSupportedException();
	}
}
internal static class IndexTables
{
	public static BytePair3 GetCodeEntry(int index)
	{
		byte[] entry = CodeTables.zzv[index];
		return new BytePair3(entry[0], entry[1]);
	}

	/// <summary>
	/// Values below 512 are read from lookup tables; larger values are computed. Taking Log2 as the
	/// floor logarithm, 600 gives highestBit 9, secondBit 0, prefix 18, extraBits 8 and extraValue
	/// 599 &amp; 255 = 87.
	/// </summary>
	public static void GetIndexParts(int value, out int prefix, out int extraBits, out int extraValue)
	{
		if (value < 512)
		{
			BytePair3 pair = GetCodeEntry(value);
			prefix = pair.low;
			extraBits = pair.high;
			extraValue = CodeTables.zzw[value];
		}
		else
		{
			ComputeIndexParts(value, out prefix, out extraBits, out extraValue);
		}
	}

	public static void GetIndexPair(int value, out int prefix, out int extraBits)
	{
		if (value < 512)
		{
			BytePair3 pair = GetCodeEntry(value);
			prefix = pair.low;
			extraBits = pair.high;
		}
		else
		{
			ComputeIndexPair(value, out prefix, out extraBits);
		}
	}

	public static void ComputeIndexPair(int value, out int prefix, out int extraBits)
	{
		int highestBit = MathUtils.Log2(value + -1);
		int secondBit = (value - 1 >> highestBit - 1) & 1;
		extraBits = highestBit - 1;
		prefix = 2 * highestBit + secondBit;
	}

	public static void ComputeIndexParts(int value, out int prefix, out int extraBits, out int extraValue)
	{
		int highestBit = MathUtils.Log2(value + -1);
		int secondBit = (value - 1 >> highestBit - 1) & 1;
		extraBits = highestBit - 1;
		extraValue = (value - 1) & ((1 << extraBits) - 1);
		prefix = 2 * highestBit + secondBit;
	}

	/// <summary>
	/// Subtracts second from first byte by byte, modulo 256, in all four bytes. The masks
	/// 0xFF00FF00 and 0x00FF00FF split the bytes into two alternating groups, and the added
	/// constants absorb borrows so no byte affects its neighbour; e.g. 0x01020304 minus 0x01010101
	/// gives 0x00010203.
	/// </summary>
	public static int SwapRedBlue(int first, int second)
	{
		long alphaGreen = 16711935L + (first & 4278255360L) - (second & 4278255360L);
		long redBlue = 4278255360L + (first & 16711935) - (second & 16711935);
		return (int)((alphaGreen & 4278255360L) | (redBlue & 16711935L));
	}

	/// <summary>
	/// Divides by 2^shift and rounds up for non-negative values; e.g. (10, 2) gives (10 + 3)
	/// &gt;&gt; 2 = 3.
	/// </summary>
	public static int CeilShift(int value, int shift)
	{
		return value + (1 << shift) - 1 >> shift;
	}
}
[Label]
internal sealed class ByteStreamReader
{
	private byte[] buffer;

	private long position;

	public ByteStreamReader(byte[] data)
	{
		buffer = data;
		position = 0L;
	}

	public long GetRemaining()
	{
		return buffer.Length - position;
	}

	public bool HasRemaining()
	{
		return GetRemaining() > 0;
	}

	/// <summary>
	/// Returns the current byte without advancing; it throws when nothing remains.
	/// </summary>
	public int PeekByte()
	{
		EnsureInRange();
		return buffer[position];
	}

	public byte ReadByte()
	{
		EnsureInRange();
		byte[] data = buffer;
		ByteStreamReader reader = this;
		long index = position;
		reader.position = index + 1;
		return data[index];
	}

	public char ReadChar()
	{
		EnsureInRange();
		byte[] data = buffer;
		ByteStreamReader reader = this;
		long index = position;
		reader.position = index + 1;
		return System.Convert.ToChar(data[index]);
	}

	/// <summary>
	/// The range check runs first, so even count 0 throws at the end of the buffer; each byte
	/// becomes the char with the same code.
	/// </summary>
	public char[] ReadChars(int count)
	{
		EnsureInRange();
		if (position + count > buffer.Length)
		{
			throw new System.IndexOutOfRangeException(string.Format(StringTable.GetString(1522740624), count));
		}
		char[] array = new char[count];
		for (int i = 0; i < count; i++)
		{
			array[i] = System.Convert.ToChar(buffer[position + i]);
		}
		position += count;
		return array;
	}

	/// <summary>
	/// Every read calls this first, so reading at or past the end throws IndexOutOfRangeException.
	/// </summary>
	private void EnsureInRange()
	{
		if (position < 0 || position >= buffer.Length)
		{
			throw new System.IndexOutOfRangeException(StringTable.GetString(1522740347));
		}
	}
}
/// <summary>
/// A plain holder for three unsigned values.
/// </summary>
internal sealed class UIntTriplet
{
	private uint first;

	private uint second;

	private uint third;

	public UIntTriplet()
	{
	}

	public uint GetFirst()
	{
		return first;
	}

	public void SetFirst(uint value)
	{
		first = value;
	}

	public uint GetSecond()
	{
		return second;
	}

	public void SetSecond(uint value)
	{
		second = value;
	}

	public uint GetThird()
	{
		return third;
	}

	public void SetThird(uint value)
	{
		third = value;
	}
}
internal sealed class StretchBltHandler : WmfObjectHandler
{
	public StretchBltHandler()
	{
	}

	/// <summary>
	/// In measure-only mode it records only the destination rectangle; otherwise it wraps the
	/// bitmap bits in a device-independent bitmap and draws them at the destination position and
	/// size with the record's raster operation.
	/// </summary>
	public override void ProcessObject(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, bool measureOnly, IBorderSettings settings)
	{
		if (!(wmfObject is SelneNo.FileFormats.Wmf.Objects.WmfStretchBlt wmfStretchBlt))
		{
			throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
		}
		if (measureOnly)
		{
			settings.SetArea(new SelneNo.Rectangle(wmfStretchBlt.DstPosition, new SelneNo.Size((int)wmfStretchBlt.DestWidth, (int)wmfStretchBlt.DestHeight)));
			return;
		}
		SelneNo.FileFormats.Wmf.Objects.WmfDeviceIndependentBitmap wmfDeviceIndependentBitmap = new SelneNo.FileFormats.Wmf.Objects.WmfDeviceIndependentBitmap
		{
			AData = wmfStretchBlt.Bitmap.Bits
		};
		settings.GetStyle().bpbj(wmfDeviceIndependentBitmap, (System.Drawing.PointF)GraphicsConversions.ToDrawing(wmfStretchBlt.DstPosition), GraphicsConversions.ToDrawing(new SelneNo.SizeF(wmfStretchBlt.DestWidth, wmfStretchBlt.DestHeight)), wmfStretchBlt.RasterOperation);
	}
}
internal sealed class ArcRecordHandler : WmfRecordHandler
{
	public ArcRecordHandler()
	{
	}

	/// <summary>
	/// Reads the end point, then the start point, then the rectangle; SelectObjectHandle writes
	/// them in the same order, and the two orders have to stay matched.
	/// </summary>
	public override void ProcessRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, BinaryStreamReader reader, SelneNo.FileFormats.Wmf.Objects.WmfRecord record)
	{
		if (!(wmfObject is SelneNo.FileFormats.Wmf.Objects.WmfArc wmfArc))
		{
			throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
		}
		wmfArc.EndArc = reader.ReadPointYX();
		wmfArc.StartArc = reader.ReadPointYX();
		wmfArc.Rectangle = reader.ReadRectangleReversed();
	}

	public override void SelectObjectHandle(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, WmfWriter writer)
	{
		if (!(wmfObject is SelneNo.FileFormats.Wmf.Objects.WmfArc wmfArc))
		{
			throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
		}
		writer.cjgx(wmfArc.EndArc);
		writer.cjgx(wmfArc.StartArc);
		writer.cjha(wmfArc.Rectangle);
	}
}
internal sealed class PolyLineRecordHandler : WmfRecordHandler
{
	public PolyLineRecordHandler()
	{
	}

	public override void ProcessRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, BinaryStreamReader reader, SelneNo.FileFormats.Wmf.Objects.WmfRecord record)
	{
		if (!(wmfObject is SelneNo.FileFormats.Wmf.Objects.WmfPolyLine wmfPolyLine))
		{
			throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
		}
		// The int16 count is read first and decides how many points follow.
		wmfPolyLine.NumberOfPoint = reader.ReadInt16();
		wmfPolyLine.APoints = reader.ReadPoints(wmfPolyLine.NumberOfPoint);
	}

	public override void SelectObjectHandle(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, WmfWriter writer)
	{
		if (!(wmfObject is SelneNo.FileFormats.Wmf.Objects.WmfPolyLine wmfPolyLine))
		{
			throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
		}
		// The count written is taken from the array length cast to short, not from NumberOfPoint.
		writer.cjgo((short)wmfPolyLine.APoints.Length);
		writer.cjgz(wmfPolyLine.APoints);
	}
}
[Label]
internal sealed class ObjectFactory5 : IPageSource
{
	public ObjectFactory5()
	{
	}

	/// <summary>
	/// Each call returns a new instance.
	/// </summary>
	public CadEntity8 GetPage()
	{
		return new PyramidClassObject();
	}
}
[Label]
internal abstract class CadEntityBase3 : CadEntity5
{
	protected CadPoint primaryAttributes;

	protected CadPoint secondaryAttributes;

	/// <summary>
	/// Sets the entity type, creates two points with attribute codes Cad010/020/030 and
	/// Cad011/021/031, and saves both with the given operation type; the setters later replace a
	/// point without saving it.
	/// </summary>
	protected CadEntityBase3(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName typeName, string operationType)
	{
		SetEntityType(typeName);
		string opType = operationType;
		primaryAttributes = new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad010, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad020, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad030);
		secondaryAttributes = new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad011, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad021, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad031);
		primaryAttributes.SaveTo(opType, this);
		secondaryAttributes.SaveTo(opType, this);
	}

	public CadPoint GetPrimaryAttributes()
	{
		return primaryAttributes;
	}

	public void SetPrimaryAttributes(CadPoint value)
	{
		primaryAttributes = value;
	}

	public CadPoint GetSecondaryAttributes()
	{
		return secondaryAttributes;
	}

	public void SetSecondaryAttributes(CadPoint value)
	{
		secondaryAttributes = value;
	}
}
