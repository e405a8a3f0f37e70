/*
 * Resamples a block of packed ARGB pixels with the filter chosen by resizeType, then hands the
 * result to the source loader for the target rectangle. Process splits the pixels into four 16-bit
 * channel planes, which may be padded with repeated edge pixels. It runs a separable two-pass
 * filter over them, then merges the planes back and crops them to packed ARGB. BuildKernels
 * precomputes the contributing source samples and their weights for each output column or row.
 */
using System;
using Aspose.PSD;

internal sealed class CubicResampler : PixelResampler {
	private readonly Aspose.PSD.ResizeType resizeType;

	public CubicResampler(int x, int y, int width, int height, Aspose.PSD.IPartialArgb32PixelLoader pixelLoader, Aspose.PSD.ResizeType resizeType, BlockKind blockKind) :
		base(x, y, width, height, pixelLoader, blockKind) {
		this.resizeType = resizeType;
	}

	public override void Process(Rectangle src, int[] pixels, Point start, Point end) {
		// Only the area returned by ComputeSourceBounds is produced, and an empty intersection
		// writes nothing.
		Rectangle intSect = base.ComputeSourceBounds(src);

		if (intSect.Width <= 0 || intSect.Height <= 0) {
			return;
		}

		int iX = intSect.Left;
		int iY = intSect.Top;
		IPartialArgb32PixelLoader loader = base.GetSourceLoader();
		ResizeFilter kernel = ResizeFilter.CreateFilter(resizeType);
		int oldWidth = src.Width;
		int oldHeight = src.Height;
		int newWidth = intSect.Width;
		int newHeight = intSect.Height;
		// When this flag is set, the input is padded on each side by the filter radius rounded up.
		// Its alpha is also inverted during splitting and restored during merging.
		bool isResizingDown = newWidth > oldWidth || newHeight > oldHeight;
		int rangeAdjustment = isResizingDown ? (int)Math.Ceiling(kernel.GetRadius()) : 0;
		// The padded size is scaled by the same ratio as the block. For example, radius 2 and
		// width 10 to 20 gives round(14 * 2) = 28 columns, which are later cropped back to 20.
		int tempWidth = (int)Math.Round((oldWidth + rangeAdjustment * 2) * ((double)newWidth / oldWidth));
		int tempHeight = (int)Math.Round((oldHeight + rangeAdjustment * 2) * ((double)newHeight / oldHeight));
		ushort[][,] twoD = SplitChannels(pixels, oldWidth, oldHeight, rangeAdjustment, isResizingDown);
		ushort[][,] tempResultByte = ResampleChannels(twoD, tempWidth, tempHeight, kernel);
		int[] result = MergeChannels(tempResultByte, newWidth, newHeight, isResizingDown);

		//copy pixels
		Rectangle newRect = new Rectangle(iX, iY, newWidth, newHeight);
		loader.Process(newRect, result, newRect.Location, new Point(newRect.Right, newRect.Bottom));
	}

	private static ushort[][,] ResampleChannels(ushort[][,] channels, int newWidth, int newHeight, ResizeFilter filter) {
		if (channels == null || channels.Length == 0 || newWidth < 1 || newHeight < 1) {
			return null;
		}

		int sourceWidth = channels[0].GetLength(0);
		int sourceHeight = channels[0].GetLength(1);
		int channelCount = channels.Length;

		ushort[][,] horizontal = new ushort[channelCount][,];
		ushort[][,] result = new ushort[channelCount][,];
		for (int c = 0; c < channelCount; c++) {
			horizontal[c] = new ushort[newWidth, sourceHeight];
			result[c] = new ushort[newWidth, newHeight];
		}

		double scaleX = (double)newWidth / sourceWidth;
		double scaleY = (double)newHeight / sourceHeight;

		// The horizontal pass runs first and keeps the source height. The vertical pass then reads
		// from that intermediate plane.
		FilterKernel[] kernels = BuildKernels(newWidth, sourceWidth, scaleX, filter, true);
		for (int c = 0; c < channelCount; c++) {
			for (int y = 0; y < sourceHeight; y++) {
				for (int x = 0; x < newWidth; x++) {
					double sum = 0d;
					for (int t = 0; t < kernels[x].TapCount; t++) {
						double weight = kernels[x].Taps[t].Weight;
						if (!(Math.Abs(weight) < 1e-08)) {
							sum += channels[c][kernels[x].Taps[t].Index, y] * weight;
						}
					}

					// Clamping to 0..65535 keeps negative filter lobes and overshoot from wrapping
					// when the value is cast to ushort.
					horizontal[c][x, y] = (ushort)Math.Min(Math.Max(sum / kernels[x].WeightSum, 0d), 65535d);
				}
			}
		}

		kernels = BuildKernels(newHeight, sourceHeight, scaleY, filter, false);
		// The vertical pass is divided by WeightSum, as the horizontal pass is, so edge rows whose
		// taps were dropped keep their full brightness.
		for (int c = 0; c < channelCount; c++) {
			for (int x = 0; x < newWidth; x++) {
				for (int y = 0; y < newHeight; y++) {
					double sum = 0d;
					for (int t = 0; t < kernels[y].TapCount; t++) {
						double weight = kernels[y].Taps[t].Weight;
						if (!(Math.Abs(weight) < 1e-08)) {
							sum += horizontal[c][x, kernels[y].Taps[t].Index] * weight;
						}
					}

					result[c][x, y] = (ushort)Math.Min(Math.Max(sum / kernels[y].WeightSum, 0d), 65535d);
				}
			}
		}

		return result;
	}

	private static FilterKernel[] BuildKernels(int targetSize, int sourceSize, double scale, ResizeFilter filter, bool expandBounds) {
		FilterKernel[] kernels = new FilterKernel[targetSize];
		bool isShrinking = scale < 1d;
		// When shrinking, the filter is stretched by 1/scale so each output sample covers all the
		// source pixels under it. When enlarging, the plain radius is used.
		double support = isShrinking ? filter.GetRadius() / scale : filter.GetRadius();

		for (int i = 0; i < targetSize; i++) {
			kernels[i].TapCount = 0;
			kernels[i].Taps = new WeightedTap[(int)Math.Floor(2d * support + 1d)];
			kernels[i].WeightSum = 0d;

			// This maps the output sample's center into source coordinates; for example, scale 2
			// and i = 3 give center 1.75. Then center - j - 0.5 measures the distance to the
			// center of source pixel j.
			double center = (i + 0.5) / scale;
			int first;
			int last;
			if (!isShrinking && expandBounds) {
				first = (int)Math.Floor(center - support);
				last = (int)Math.Ceiling(center + support);
			} else {
				// Casting truncates toward zero, so near the left edge first can be larger than
				// Floor would give. Only the horizontal pass, and only when enlarging, uses Floor
				// and Ceiling.
				first = (int)(center - support);
				last = (int)(center + support);
			}

			for (int j = first; j <= last; j++) {
				double weight = isShrinking
					? filter.Weight((center - j - 0.5) * scale)
					: filter.Weight(center - j - 0.5);

				// Taps outside the source, or with negligible weight, are dropped, and WeightSum
				// holds only the kept weights. Dividing by WeightSum therefore renormalizes the
				// edge samples.
				if (!(Math.Abs(weight) < 1e-08) && j >= 0 && j < sourceSize) {
					kernels[i].Taps[kernels[i].TapCount].Index = j;
					kernels[i].Taps[kernels[i].TapCount].Weight = weight;
					kernels[i].WeightSum += weight;
					kernels[i].TapCount++;
				}
			}
		}

		return kernels;
	}

	private static ushort[][,] SplitChannels(int[] pixels, int width, int height, int border, bool invertAlpha) {
		int paddedWidth = width + border * 2;
		int paddedHeight = height + border * 2;

		ushort[][,] channels = new ushort[4][,];
		for (int c = 0; c < 4; c++) {
			channels[c] = new ushort[paddedWidth, paddedHeight];
		}

		// Border rows and columns copy the nearest edge pixel because the source index is clamped
		// into range.
		for (int y = 0; y < paddedHeight; y++) {
			int sourceY = y - border;
			if (sourceY < 0) {
				sourceY = 0;
			}

			if (sourceY >= height) {
				sourceY = height - 1;
			}

			for (int x = 0; x < paddedWidth; x++) {
				int sourceX = x - border;
				if (sourceX < 0) {
					sourceX = 0;
				}

				if (sourceX >= width) {
					sourceX = width - 1;
				}

				int argb = pixels[sourceY * width + sourceX];
				byte alpha = (byte)(argb >> 24);
				// The complement turns alpha a into 255 - a, and MergeChannels applies it again to
				// restore the original value.
				if (invertAlpha) {
					alpha = (byte)~alpha;
				}

				// Planes are indexed [x, y]: 0 is blue, 1 green, 2 red and 3 alpha, each an 8-bit
				// value held in a 16-bit slot.
				channels[3][x, y] = alpha;
				channels[2][x, y] = (byte)(argb >> 16);
				channels[1][x, y] = (byte)(argb >> 8);
				channels[0][x, y] = (byte)argb;
			}
		}

		return channels;
	}

	private static int[] MergeChannels(ushort[][,] channels, int width, int height, bool invertAlpha) {
		int sourceWidth = channels[0].GetLength(0);
		int sourceHeight = channels[0].GetLength(1);
		// This takes the centered width x height window; for example, 28 columns cropped to 20
		// skip round(8 / 2) = 4 on the left.
		int offsetX = (int)Math.Round(((double)sourceWidth - width) / 2d);
		int offsetY = (int)Math.Round(((double)sourceHeight - height) / 2d);

		int[] result = new int[width * height];
		int index = 0;
		for (int y = 0; y < height; y++) {
			for (int x = 0; x < width; x++) {
				int sourceX = x + offsetX;
				int sourceY = y + offsetY;

				byte alpha = ToByte(channels[3][sourceX, sourceY]);
				byte red = ToByte(channels[2][sourceX, sourceY]);
				byte green = ToByte(channels[1][sourceX, sourceY]);
				byte blue = ToByte(channels[0][sourceX, sourceY]);
				if (invertAlpha) {
					alpha = (byte)~alpha;
				}

				result[index++] = alpha << 24 | red << 16 | green << 8 | blue;
			}
		}

		return result;
	}

	private static byte ToByte(ushort value) {
		// Filter overshoot above 255 saturates here instead of wrapping.
		return (byte)Math.Min(value, (ushort)255);
	}

	private struct WeightedTap {
		public int Index;
		public double Weight;
	}

	private struct FilterKernel {
		public int TapCount;
		public WeightedTap[] Taps;
		public double WeightSum;
	}
}
