/*
 * Runs a breadth-first flood fill on the context's pattern bitmap, painting with the current solid
 * brush's color. The seed point is mapped through the graphics transform and rounded to a pixel.
 * The bitmap is then locked as 32bpp ARGB, copied into an int array, filled there and copied back.
 * Border mode spreads over pixels that differ from the seed's boundary color, and Surface mode
 * spreads over pixels that match it.
 */
using Aspose.Drawing;
using Aspose.Drawing.Imaging;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal sealed class FloodFillOperation : FillBase
{
	public FloodFillOperation()
	{
	}

	internal override void FloodFill(StateBase state, Graphics graphics, DeviceContext context)
	{
		var seed = (FillSeed) state;
		var mode = seed.d();
		var color = 0;
		var brush = context.CurrentBrush() as SolidBrush;
		// Any brush that is not a SolidBrush ends the call without touching the bitmap.
		if (brush == null)
		{
			return;
		}

		color = brush.Color.ToArgb();
		var argb = seed.mbk().mna().ToArgb();
		var ps = new PointF[] { new PointF(seed.v(), seed.mbl()) };
		graphics.Transform.TransformPoints(ps);
		var p = new Point((int) Math.Round(ps[0].X), (int) Math.Round(ps[0].Y));
		var r = new Rectangle(0, 0, context.PatternBitmap().Width, context.PatternBitmap().Height);
		// If the transformed seed falls outside the bitmap, the call returns before the bitmap is
		// locked.
		if (!r.Contains(p))
		{
			return;
		}

		var imagedata = context.PatternBitmap().LockBits(r, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
		// Stride is in bytes, so Stride/4 is the number of ints per row, and a pixel's index is x
		// + y*(Stride/4). For example, with Stride 400, point (3,2) is at index 203.
		var array = new int[(imagedata.Stride / 4) * imagedata.Height];
		Marshal.Copy(imagedata.Scan0, array, 0, array.Length);
		var startPixel = array[p.X + (p.Y * (imagedata.Stride / 4))];
		// The fill starts only if the seed pixel itself qualifies; otherwise the array is never
		// written back.
		if ((mode == FillMode3.Border && startPixel != argb) || (mode == FillMode3.Surface && startPixel == argb))
		{
			var hs = new List<Point>();
			var queue = new Queue<Point>();
			queue.Enqueue(p);
			while (queue.Count > 0)
			{
				var point = queue.Dequeue();
				if ((mode == FillMode3.Border && argb != array[point.X + (point.Y * (imagedata.Stride / 4))])
					|| (mode == FillMode3.Surface && array[point.X + (point.Y * (imagedata.Stride / 4))] == argb))
				{
					// Painted points go into hs so they are never queued again. This also ends the
					// loop in Surface mode when the fill color equals the target color.
					array[point.X + (point.Y * (imagedata.Stride / 4))] = color;
					hs.Add(point);
					var left = new Point(point.X - 1, point.Y);
					var right = new Point(point.X + 1, point.Y);
					var top = new Point(point.X, point.Y - 1);
					var down = new Point(point.X, point.Y + 1);
					EnqueueIfNew(left, r, queue, hs);
					EnqueueIfNew(right, r, queue, hs);
					EnqueueIfNew(top, r, queue, hs);
					EnqueueIfNew(down, r, queue, hs);
				}
			}

			Marshal.Copy(array, 0, imagedata.Scan0, array.Length);
		}

		// The bitmap is unlocked whether or not any pixel was filled.
		context.PatternBitmap().UnlockBits(imagedata);
	}

	/// <summary>
	/// A neighbour is queued only if it lies inside the bitmap and is neither pending nor already
	/// painted.
	/// </summary>
	private static void EnqueueIfNew(Point point, Rectangle bounds, Queue<Point> queue, List<Point> visited)
	{
		if (bounds.Contains(point) && !queue.Contains(point) && !visited.Contains(point))
		{
			queue.Enqueue(point);
		}
	}
}
