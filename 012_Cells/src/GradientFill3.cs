/*
 * Holds a gradient fill's style, angle, anchor corner and color stops, and turns them into GDI+
 * brushes for a path. CreateBrush sorts and scales the stops into a ColorBlend. It then uses a
 * linear gradient brush at the stored angle, or a BlendSource over a rectangle or circle built
 * from the path bounds and anchor, or over the path itself for other styles. CreateSolidBrush
 * instead shades the first stop of the given cell format's gradient into a single color. IsSameAs
 * compares every setting, including the stops.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class GradientFill3
{
	private GradientStyle style = GradientStyle.Linear;

	private float angle = 0f;

	private GradientStopCollection2 stops = new GradientStopCollection2();

	private GradientAnchor anchor = GradientAnchor.Center;

	internal GradientFill3()
	{
	}

	public GradientStyle Style()
	{
		return this.style;
	}

	public void Style(GradientStyle value)
	{
		this.style = value;
	}

	public float Angle()
	{
		return this.angle;
	}

	public void Angle(float value)
	{
		this.angle = value;
	}

	internal GradientStopCollection2 ColorStops()
	{
		return this.stops;
	}

	public GradientStopCollection2 Stops()
	{
		return this.stops;
	}

	public GradientAnchor Anchor()
	{
		return this.anchor;
	}

	public void Anchor(GradientAnchor value)
	{
		this.anchor = value;
	}

	/// <summary>
	/// Adds the truncated offset to each channel, clamps the result to 0..255, then multiplies by
	/// scale; alpha is unchanged. Example: red 200, offset 80, scale 0.5 gives 280, clamped to 255,
	/// then 127.
	/// </summary>
	private static Color GetShadedColor(CellFormat4 format, float scale, float offset)
	{
		Color color = format.GetFill().GetGradient().Stops()[0].GetColor();
		var a = color.A;
		float num = (float)(color.R + (int)offset);

		var num2 = num <= 0f ? 0f : (num >= 255f ? 255f : num);
		float r = (float)(num2 * scale);
		float num1 = (float)(color.G + (int)offset);
		num = num1 <= 0f ? 0f : (num1 >= 255f ? 255f : num1);
		float g = (float)(num * scale);
		float num3 = (float)(color.B + (int)offset);
		num = num3 <= 0f ? 0f : (num3 >= 255f ? 255f : num3);
		float b = (float)(num * scale);
		return Color.FromArgb((int)a, (int)r, (int)g, (int)b);
	}

	internal Brush CreateSolidBrush(CellFormat4 format, GraphicsPath path, float scale, float offset)
	{
		RectangleF @bounds = ImageTextHelper.GetPathBounds(path);
		Brush result;
		// A path with no area gets Color.Empty, a fully transparent brush.
		if (@bounds.Width <= 0f || @bounds.Height <= 0f)
		{
			result = new SolidBrush(Color.Empty);
		}
		else
		{
			result = new SolidBrush(GradientFill3.GetShadedColor(format, scale, offset));
		}
		return result;
	}

	internal Brush CreateBrush(GraphicsPath path, OutlinePen outline, bool forOutline, float scale)
	{
		if (outline != null)
		{
			// Widening changes the caller's path in place, so the bounds below include the
			// outline's stroke.
			path.Widen(outline.Pen());
		}
		RectangleF @bounds = ImageTextHelper.GetPathBounds(path);
		Brush result;
		if (@bounds.Width <= 0f || @bounds.Height <= 0f)
		{
			result = new SolidBrush(Color.Empty);
		}
		else
		{
			ColorBlend interpolationColors = this.BuildColorBlend(scale);
			if (interpolationColors == null)
			{
				result = new SolidBrush(Color.White);
			}
			else if (this.Style() == GradientStyle.Linear)
			{
				// The two colors only satisfy the constructor; InterpolationColors replaces them
				// with the stops.
				result = new LinearGradientBrush(@bounds, Color.Red, Color.Green, (float)this.Angle())
				{
					InterpolationColors = interpolationColors
				};
			}
			else
			{
				BlendSource blendSource;
				if (this.Style() == GradientStyle.Rectangular)
				{
					blendSource = new BlendSource(this.CreateGradientPath(@bounds), GradientWrapMode.Rectangular);
				}
				else if (this.Style() == GradientStyle.Radial)
				{
					blendSource = new BlendSource(this.CreateGradientPath(@bounds), GradientWrapMode.Radial);
				}
				else
				{
					// Styles other than linear, rectangular and radial use the path itself as the
					// gradient shape.
					blendSource = new BlendSource(path, GradientWrapMode.Path);
				}
				blendSource.SetInterpolationColors(interpolationColors);
				result = blendSource;
			}
		}
		return result;
	}

	private ColorBlend BuildColorBlend(float scale)
	{
		ColorBlend result;
		if (this.stops.Count == 0)
		{
			result = null;
		}
		else
		{
			ArrayList list;
			ArrayList list2;
			ColorBlend colorBlend;
			ArrayList list3 = new ArrayList();
			for (int i = 0; i < this.stops.Count; i++)
			{
				list3.Add(this.stops[i]);
			}
			GradientStopComparer comparer = new GradientStopComparer();
			// Stops are copied before sorting, so the stored collection keeps its own order.
			list3.Sort(comparer);
			int count = list3.Count;
			Color color;
			list = new ArrayList();
			list2 = new ArrayList();
			int j;
			for (j = 0; j < count; j++)
			{
				GradientStop stop = (GradientStop)list3[j];
				color = stop.GetColor();

				var a = color.A;
				color = stop.GetColor();
				var value = (int)(color.R * scale);
				color = stop.GetColor();
				int value2 = (int)(color.G * scale);
				color = stop.GetColor();
				int value3 = (int)(color.B * scale);
				Color color1 = Color.FromArgb(a, value, value2, value3);
				// Stop positions are percentages, so 25 becomes 0.25.
				float value4 = (float)(stop.GetPosition() / 100f);
				list.Add(color1);
				list2.Add(value4);
				// ColorBlend positions must start at 0 and end at 1, so the first and last colors
				// are repeated there. Example: stops at 25 red and 75 blue give positions 0, 0.25,
				// 0.75, 1 with red, red, blue, blue.
				if (j == 0 && value4 != 0f)
				{
					list.Insert(0, color1);
					list2.Insert(0, 0);
				}
				if (j == count - 1 && value4 != 1f)
				{
					list.Add(color1);
					list2.Add(1);
				}
			}
			Color[] array = new Color[list.Count];
			float[] array2 = new float[list2.Count];
			// Non-linear styles reverse the order and mirror each position to 1 minus it, which
			// keeps positions ascending. Example: 0, 0.25, 1 becomes 0, 0.75, 1 with the colors
			// reversed.
			bool flag = this.Style() != GradientStyle.Linear;
			for (int k = 0; k < list.Count; k++)
			{
				int index = k;
				if (flag)
				{
					index = list.Count - 1 - k;
				}
				Color color1 = (Color)list[index];
				float num = (float)Convert.ToDouble(list2[index]);
				num = (flag ? (1f - num) : num);
				array[k] = color1;
				array2[k] = num;
			}
			colorBlend = new ColorBlend
			{
				Colors = array,
				Positions = array2
			};
			result = colorBlend;
		}
		return result;
	}

	private GraphicsPath CreateGradientPath(RectangleF bounds)
	{
		GraphicsPath graphicsPath = new GraphicsPath();
		if (this.Anchor() == GradientAnchor.Center)
		{
			if (this.Style() == GradientStyle.Rectangular)
			{
				graphicsPath.AddRectangle(bounds);
			}
			else
			{
				// The radius is half the diagonal, so the circle around the center passes through
				// all four corners. Example: a 60 by 80 box gives a radius of 50.
				float num = (float)Math.Sqrt((double)(bounds.Width / 2f * bounds.Width / 2f + bounds.Height / 2f * bounds.Height / 2f));
				PointF pointF = new PointF(bounds.Left + bounds.Width / 2f, bounds.Top + bounds.Height / 2f);
				graphicsPath.AddEllipse(pointF.X - num, pointF.Y - num, 2f * num, 2f * num);
			}
		}
		else
		{
			// Any anchor not tested below, including TopRight, uses the top-right corner.
			PointF pointF = PointF.Empty;
			if (this.Anchor() == GradientAnchor.BottomLeft)
			{
				pointF = new PointF(bounds.Left, bounds.Bottom);
			}
			else if (this.Anchor() == GradientAnchor.BottomRight)
			{
				pointF = new PointF(bounds.Right, bounds.Bottom);
			}
			else if (this.Anchor() == GradientAnchor.TopLeft)
			{
				pointF = new PointF(bounds.Left, bounds.Top);
			}
			else
			{
				pointF = new PointF(bounds.Right, bounds.Top);
			}
			if (this.Style() == GradientStyle.Rectangular)
			{
				RectangleF rectangle = RectangleF.Empty;
				// A rectangle twice the size, centered on the chosen corner, so the opposite
				// corner lies on its edge.
				rectangle.X = pointF.X - bounds.Width;
				rectangle.Y = pointF.Y - bounds.Height;
				rectangle.Width = 2f * bounds.Width;
				rectangle.Height = 2f * bounds.Height;
				graphicsPath.AddRectangle(rectangle);
			}
			else
			{
				// The radius is the full diagonal, so the circle around the corner reaches the
				// opposite corner.
				float num2 = (float)Math.Sqrt((double)(bounds.Width * bounds.Width + bounds.Height * bounds.Height));
				graphicsPath.AddEllipse(pointF.X - num2, pointF.Y - num2, 2f * num2, 2f * num2);
			}
		}
		return graphicsPath;
	}

	internal bool IsSameAs(GradientFill3 other)
	{
		bool result;
		if (other == null)
		{
			result = false;
		}
		else if (this.Style() != other.Style())
		{
			result = false;
		}
		else if (this.Angle() != other.Angle())
		{
			result = false;
		}
		else if (this.Anchor() != other.Anchor())
		{
			result = false;
		}
		else if (!this.ColorStops().SameAs(other.ColorStops()))
		{
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}
}
