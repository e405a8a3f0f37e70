/*
 * Turns static normalised path tables into drawable segments fitted to a rectangle. The four
 * public methods differ only in which table they hand to BuildPath. BuildPath reads one row per
 * entry of the shared commands array and adds moves, lines or cubic curves to a PathCollection.
 * The first two rows scale their offset terms by startSize and later rows by endSize, each capped
 * at the rectangle's size.
 */
using System;

namespace Aspose.Cells.GridDesktop
{
	sealed class PathConverter
	{
		private static double scale;
		private static int[] commands;
		private static double[][] defaultPath;
		private static double[][] altPath;
		private static double[][] widePath;
		private static double[][] narrowPath;
		internal PathCollection ConvertDefault(System.Drawing.RectangleF bounds, System.Drawing.PointF start, System.Drawing.PointF end)
		{
			return this.BuildPath(defaultPath, bounds, start, end);
		}
		internal PathCollection ConvertAlt(System.Drawing.RectangleF bounds, System.Drawing.PointF start, System.Drawing.PointF end)
		{
			return this.BuildPath(altPath, bounds, start, end);
		}
		internal PathCollection ConvertWide(System.Drawing.RectangleF bounds, System.Drawing.PointF start, System.Drawing.PointF end)
		{
			return this.BuildPath(widePath, bounds, start, end);
		}
		internal PathCollection ConvertNarrow(System.Drawing.RectangleF bounds, System.Drawing.PointF start, System.Drawing.PointF end)
		{
			return this.BuildPath(narrowPath, bounds, start, end);
		}
		private PathCollection BuildPath(double[][] data, System.Drawing.RectangleF bounds, System.Drawing.PointF startSize, System.Drawing.PointF endSize)
		{
			float[] coords;
			int i, j;
			double[] row;
			System.Drawing.PointF current = System.Drawing.PointF.Empty;
			int n;
			PathCollection paths = new PathCollection();
			// The loop bound includes data.Length but breaks at that index, so each row is visited
			// exactly once.
			for (i = 0; i <= data.Length; i++)
			{
				coords = new float[6];
				if (i == data.Length)
				{
					break;
				}
				n = 0;
				row = data[i];
				float dx = System.Math.Min(bounds.Width, i <= 1 ? startSize.X : endSize.X);
				float dy = System.Math.Min(bounds.Height, i <= 1 ? startSize.Y : endSize.Y);
				// Each point uses four numbers: a fraction of the bounds plus a fraction of the
				// capped size. With X=10, Width=100, dx=20 and row values 0.5 and 0.25, x is
				// 10+50+5=65. Up to three points fit in coords.
				for (j = 0; j < row.Length; j += 4)
				{
					coords[n++] = (float) (bounds.X + row[j] * bounds.Width + row[j + 1] * dx);
					coords[n++] = (float) (bounds.Y + row[j + 2] * bounds.Height + row[j + 3] * dy);
				}
				// commands needs at least as many entries as the table has rows. Code 0 only moves
				// the current point, 1 adds a line from it, 3 adds a cubic curve with two control
				// points, and any other code adds nothing.
				int command = commands[i];
				System.Drawing.PointF next;
				switch (command)
				{
					case 0:
					{
						current = new System.Drawing.PointF(coords[0], coords[1]);
						continue;
					}

					case 1:
					{
						next = new System.Drawing.PointF(coords[0], coords[1]);
						paths.AddLine(current, next);
						current = next;
						continue;
					}

					case 3:
					{
						System.Drawing.PointF end = new System.Drawing.PointF(coords[4], coords[5]);
						BezierSegment curve = new BezierSegment(current, new System.Drawing.PointF(coords[0], coords[1]), new System.Drawing.PointF(coords[2], coords[3]), end);
						current = end;
						paths.aroh((IDrawable) curve);
						continue;
					}

				}
			}
			return paths;
		}
	}
}
