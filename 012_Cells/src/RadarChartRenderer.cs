/*
 * Draws the polygons of each chart layer, outlined and filled, on a white bitmap and saves it as a
 * PNG. ToPoint maps each vertex into pixels using the reader's bounds: the vertex's height is
 * treated as an angle that wraps at 360, and its width as a value measured down from the first
 * bound.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Security;
using System.Windows.Forms;
using System.Xml.Serialization;
using Aspose.Cells.GridDesktop;

internal sealed class RadarChartRenderer
{
	private ChartDataReader reader;

	private int width;

	private int height;

	internal RadarChartRenderer(ChartDataReader dataReader, int imageWidth, int imageHeight)
	{
		this.reader = dataReader;
		this.width = imageWidth;
		this.height = imageHeight;
	}

	internal PointF ToPoint(Dimensions point)
	{
		ValuePair3 bounds = this.reader.GetBounds();
		// For example, a first bound of (width 100, height 350) and a second of (width 0, height
		// 10) give angleRange 20 and valueRange 100. A point at height 0 and width 25 then has
		// angle 10 and value 75, so it maps to 0.5 of the width and 0.75 of the height.
		double angleRange = RadarChartRenderer.AngleDifference(bounds.GetSecond().GetHeight(), bounds.GetFirst().GetHeight());
		double valueRange = bounds.GetFirst().GetWidth() - bounds.GetSecond().GetWidth();
		double angle = RadarChartRenderer.AngleDifference(point.GetHeight(), bounds.GetFirst().GetHeight());
		double value = bounds.GetFirst().GetWidth() - point.GetWidth();
		float x = (float)((double)this.width * (angle / angleRange));
		float y = (float)((double)this.height * (value / valueRange));
		return new PointF(x, y);
	}

	internal static double AngleDifference(double first, double second)
	{
		double difference = first - second;
		// At most one 360 is added, so 10 minus 350 becomes 20.
		if (difference < 0.0)
		{
			difference += 360.0;
		}
		return difference;
	}

	internal void Render(string fileName)
	{
		Bitmap bitmap = new Bitmap(width, height);
		try
		{
			Graphics graphics = Graphics.FromImage(bitmap);
			try
			{
				graphics.Clear(Color.White);
				foreach (jlk layer in reader.GetLayers())
				{
					if (layer.bxqo() == null)
					{
						continue;
					}
					ArrayList shapes = layer.bxqo().aatb();
					if (shapes != null)
					{
						Random random = DateConverter3.bbyr;
						// The fill uses the colour at half alpha and the outline uses it fully
						// opaque. Next's upper bound is exclusive, so each channel ranges from 0
						// to 254.
						Color color = Color.FromArgb(128, random.Next(0, 255), random.Next(0, 255), random.Next(0, 255));
						using (Brush brush = new SolidBrush(color))
						using (Pen pen = new Pen(Color.FromArgb(255, color)))
						{
							foreach (ColumnSpec2 shape in shapes)
							{
								using (GraphicsPath path = new GraphicsPath())
								{
									// All polygons of one shape share a single path, so they are
									// outlined and filled together.
									foreach (global::System.Collections.ArrayList polygon in shape.GetParsedValues())
									{
										PointF[] points = new PointF[polygon.Count];
										for (int i = 0; i < polygon.Count; i++)
										{
											points[i] = this.ToPoint((Dimensions)polygon[i]);
										}
										path.AddPolygon(points);
									}
									graphics.DrawPath(pen, path);
									graphics.FillPath(brush, path);
								}
							}
						}
					}
				}
			}
			finally
			{
				if (graphics != null)
				{
					((IDisposable)graphics).Dispose();
				}
			}
			bitmap.Save(fileName, System.Drawing.Imaging.ImageFormat.Png);
		}
		finally
		{
			((IDisposable)bitmap).Dispose();
		}
	}
}
