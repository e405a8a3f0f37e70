/*
 * Binarizes an image region in place: each pixel's channel sum is compared against the average
 * over a square window, which is read from a table of ulong running sums. The processor stores a
 * definition alongside the base configuration, source and bounds. RowOperation carries the buffer,
 * table, the two output values and the window parameters. Each call on it rewrites row y from
 * startX up to endX with either upper or lower.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
internal sealed class AdaptiveThresholdProcessor<T> : uFr<T> where T : struct, hFc<T> {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly EFW definition;
	public AdaptiveThresholdProcessor(aF3 configuration, EFW definition, sFe<T> source, VFZ bounds) : base (configuration, source, bounds) {
		this.definition = definition;
	}

	/// <summary>
	/// Holds only readonly state fixed at construction, so one instance can be reused for any row;
	/// each call reads and writes only row y.
	/// </summary>
	private readonly struct RowOperation : MC1 {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly VFZ bounds;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly FFe<T> source;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly SFe<ulong> integralImage;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly T upper;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly T lower;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly float threshold;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly int startX;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly int endX;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly int startY;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly byte range;
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public RowOperation(VFZ bounds, FFe<T> source, SFe<ulong> integralImage, T upper, T lower, float threshold, byte range, int startX, int endX, int startY) {
			this.bounds = bounds;
			this.source = source;
			this.integralImage = integralImage;
			this.upper = upper;
			this.lower = lower;
			this.threshold = threshold;
			this.startX = startX;
			this.endX = endX;
			this.startY = startY;
			this.range = range;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void MC1iFd(int y) {
			LFh color = default(LFh);
			int y1, y2, x1, x2;
			uint sum;
			long total;

			Span<T> span = this.source.O(y);
			for (int x = this.startX; x < this.endX; x++)
			{
				T pixel = span[x];
				pixel.DFciFM(ref color);

				// Window coordinates are relative to startX/startY, and the first table coordinate
				// comes from x. For example, range 2 at x = startX gives y1 = 0 and y2 = 3 when
				// m() is at least 4.
				y1 = Math.Max(x - this.startX - this.range + 1, 0);
				y2 = Math.Min(x - this.startX + this.range + 1, this.bounds.m() - 1);
				x1 = Math.Max(y - this.startY - this.range + 1, 0);
				x2 = Math.Min(y - this.startY + this.range + 1, this.bounds.O() - 1);
				// The window area scales the pixel instead of dividing the total, so a zero-area
				// window cannot cause a division.
				sum = (uint)((y2 - y1) * (x2 - x1));
				// The four-corner lookup yields the window total, and the clamp stops the
				// ulong-to-long cast from wrapping negative.
				total = (long)Math.Min(this.integralImage[y2, x2] - this.integralImage[y1, x2] - this.integralImage[y2, x1] + this.integralImage[y1, x1], (ulong)long.MaxValue);

				// This is a division-free form of "pixel sum <= window mean * threshold". Ties
				// resolve to lower.
				if ((color.byd + color.v + color.c) * (long)sum <= total * this.threshold)
				{
					this.source[x, y] = this.lower;
				}
				else
				{
					this.source[x, y] = this.upper;
				}
			}
		}
	}
}
