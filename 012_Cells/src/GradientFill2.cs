/*
 * Holds gradient fill settings (style, angle, placement, color stops, rotate-with-shape flag and
 * transform) and turns them into a GDI+ brush for a path. CreateBrush measures the path and asks
 * BuildColorBlend for sorted, tinted stops padded to cover 0 to 1. It then picks a linear brush, a
 * rectangle or ellipse blend shaped by CreateGradientPath, or a blend over the path itself.
 * IsEquivalentTo compares style, angle, placement and stops, but not the transform or the rotate
 * flag.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class GradientFill2
{
	internal GradientFill2()
	{
		this.style = anf.Linear;
		this.angle = 0f;
		this.stops = new ke();
		this.placement = fho.Center;
		this.transform = new GradientRect();
	}

	internal GradientRect Transform()
	{
		return this.transform;
	}

	internal void SetTransform(GradientRect value)
	{
		this.transform = value;
	}

	public bool RotateWithShape()
	{
		return this.rotateWithShape;
	}

	public void SetRotateWithShape(bool value)
	{
		this.rotateWithShape = value;
	}

	public anf Style()
	{
		return this.style;
	}

	public void SetStyle(anf value)
	{
		this.style = value;
	}

	public float Angle()
	{
		return this.angle;
	}

	public void SetAngle(float num)
	{
		this.angle = num;
	}

	internal ke Stops()
	{
		return this.stops;
	}

	public ke PublicStops()
	{
		return this.stops;
	}

	public fho Placement()
	{
		return this.placement;
	}

	public void SetPlacement(fho value)
	{
		this.placement = value;
	}

	/// <summary>
	/// Widening by the outline's pen, when one is given, changes the caller's path so the bounds
	/// include the stroke. Bounds with zero or negative width or height return a transparent
	/// SolidBrush, and having no stops returns a white one. Styles other than linear, rectangle and
	/// round fall through to a blend over the widened path itself.
	/// </summary>
	internal Brush CreateBrush(GraphicsPath wrappedPath, OutlinePen outline, bool rotateGradient, float tint)
	{
		if (outline != null)
		{
			wrappedPath.Widen(outline.auqc());
		}
		var rectangleF = ImageTextHelper.GetPathBounds(wrappedPath);
		if (rectangleF.Width <= 0f || rectangleF.Height <= 0f)
		{
			return new SolidBrush(Color.Empty);
		}
		var colorBlend = BuildColorBlend(tint, rotateGradient);
		if (colorBlend == null)
		{
			return new SolidBrush(Color.White);
		}
		if (this.Style() == anf.Linear)
		{
			LinearGradientBrush result = new LinearGradientBrush(rectangleF, Color.Red, Color.Green, this.Angle());
			result.InterpolationColors = colorBlend;
			return result;
		}
		if (this.Style() == anf.Rectangle)
		{
			BlendSource source = new BlendSource(this.CreateGradientPath(rectangleF), GradientWrapMode.Rectangle);
			source.akou(colorBlend);
			return source;
		}
		if (this.Style() == anf.Round)
		{
			BlendSource source2 = new BlendSource(this.CreateGradientPath(rectangleF), GradientWrapMode.Ellipse);
			source2.akou(colorBlend);
			return source2;
		}
		BlendSource source3 = new BlendSource(wrappedPath, GradientWrapMode.Path);
		source3.akou(colorBlend);
		return source3;
	}

	/// <summary>
	/// Copies the stops, sorts them with edb, and scales each R, G and B by tint while keeping
	/// alpha. Positions come from bjzs divided by 100. If the first stop is not at 0, its color is
	/// repeated at 0; if the last is not at 1, it is repeated at 1, because ColorBlend positions
	/// must start at 0.0 and end at 1.0. For example, a single stop at 50 gives the same color
	/// three times at 0, 0.5 and 1.
	/// </summary>
	private ColorBlend BuildColorBlend(float tint, bool rotated)
	{
		if (this.stops.Count == 0)
		{
			return null;
		}
		var arrayList = new ArrayList();
		for (var i = 0; i < this.stops.Count; i++)
		{
			arrayList.Add(this.stops[i]);
		}
		edb comparer = new edb();
		arrayList.Sort(comparer);
		var count = arrayList.Count;
		ArrayList arrayList2 = new ArrayList();
		ArrayList arrayList3 = new ArrayList();
		for (var j = 0; j < count; j++)
		{
			var color = (hfa)arrayList[j];
			Color color2 = color.bjzr();
			var r = (int)((float)color2.R * tint);
			color2 = color.bjzr();
			var g = (int)((float)color2.G * tint);
			color2 = color.bjzr();
			var color3 = Color.FromArgb((int)color2.A, r, g, (int)((float)color2.B * tint));
			var num = color.bjzs() / 100f;
			arrayList2.Add(color3);
			arrayList3.Add(num);
			if (j == 0 && num != 0.0)
			{
				arrayList2.Insert(0, color3);
				arrayList3.Insert(0, 0);
			}
			if (j == count - 1 && num != 1.0)
			{
				arrayList2.Add(color3);
				arrayList3.Add(1);
			}
		}
		var array = new Color[arrayList2.Count];
		var array2 = new float[arrayList3.Count];
		// For every non-linear style, or when rotated is set, the entries are read in reverse
		// order and each position is mirrored to 1 - p. For example, positions 0, 0.3 and 1 become
		// 0, 0.7 and 1, with the colors reversed.
		var flag = this.Style() != anf.Linear || rotated;
		for (var k = 0; k < arrayList2.Count; k++)
		{
			var num2 = k;
			if (flag)
			{
				num2 = arrayList2.Count - 1 - k;
			}
			var color4 = (Color)arrayList2[num2];
			var num3 = (float)System.Convert.ToDouble(arrayList3[num2]);
			num3 = (flag ? (1f - num3) : num3);
			array[k] = color4;
			array2[k] = num3;
		}
		return new ColorBlend
		{
			Colors = array,
			Positions = array2
		};
	}

	/// <summary>
	/// With center placement, rectangle style uses the bounds themselves. Any other style gets a
	/// circle on the bounds' center whose radius is half the diagonal, so it reaches every corner;
	/// 6x8 bounds give radius 5.
	/// </summary>
	private GraphicsPath CreateGradientPath(RectangleF rect)
	{
		GraphicsPath graphicsPath = new GraphicsPath();
		PointF point;
		if (this.Placement() == fho.Center)
		{
			if (this.Style() == anf.Rectangle)
			{
				graphicsPath.AddRectangle(rect);
			}
			else
			{
				float num = (float)System.Math.Sqrt((double)(rect.Width / 2f * rect.Width / 2f + rect.Height / 2f * rect.Height / 2f));
				point = new PointF(rect.Left + rect.Width / 2f, rect.Top + rect.Height / 2f);
				graphicsPath.AddEllipse(point.X - num, point.Y - num, 2f * num, 2f * num);
			}
		}
		else
		{
			// Each corner placement anchors at the corner shown (TopRight takes bottom-left,
			// BottomLeft takes bottom-right, BottomRight takes top-left, TopLeft takes top-right).
			// Any other value anchors at the center and sets inside.
			point = PointF.Empty;
			var inside = false;
			if (this.Placement() == fho.TopRight)
			{
				point = new PointF(rect.Left, rect.Bottom);
			}
			else if (this.Placement() == fho.BottomLeft)
			{
				point = new PointF(rect.Right, rect.Bottom);
			}
			else if (this.Placement() == fho.BottomRight)
			{
				point = new PointF(rect.Left, rect.Top);
			}
			else if (this.Placement() == fho.TopLeft)
			{
				point = new PointF(rect.Right, rect.Top);
			}
			else
			{
				point = new PointF(rect.Left + rect.Width / 2f, rect.Top + rect.Height / 2f);
				inside = true;
			}
			// Around a corner anchor the rectangle is twice the bounds in each direction, so the
			// bounds fill one quadrant of it. The inside case uses the bounds unchanged.
			if (this.Style() == anf.Rectangle)
			{
				var result = RectangleF.Empty;
				if (inside)
				{
					result = rect;
				}
				else
				{
					result.X = point.X - rect.Width;
					result.Y = point.Y - rect.Height;
					result.Width = 2f * rect.Width;
					result.Height = 2f * rect.Height;
				}
				graphicsPath.AddRectangle(result);
			}
			else
			{
				// The radius is the full diagonal, so a circle around a corner reaches the
				// opposite corner. The inside case uses the diagonal as the diameter instead. For
				// 6x8 bounds the diagonal is 10, which gives a diameter of 20 around a corner or
				// 10 around the center.
				var num2 = (float)System.Math.Sqrt((double)(rect.Width * rect.Width + rect.Height * rect.Height));
				if (inside)
				{
					graphicsPath.AddEllipse(point.X - num2 / 2f, point.Y - num2 / 2f, num2, num2);
				}
				else
				{
					graphicsPath.AddEllipse(point.X - num2, point.Y - num2, 2f * num2, 2f * num2);
				}
			}
		}
		return graphicsPath;
	}

	/// <summary>
	/// Returns false for null. Stops are compared with ke.mfs; the transform and rotateWithShape
	/// take no part in the comparison.
	/// </summary>
	internal bool IsEquivalentTo(GradientFill2 other)
	{
		if (other == null)
		{
			return false;
		}
		if (this.Style() != other.Style())
		{
			return false;
		}
		if (this.Angle() != other.Angle())
		{
			return false;
		}
		if (this.Placement() != other.Placement())
		{
			return false;
		}
		if (!this.Stops().mfs(other.Stops()))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// The only field given a value outside the constructor, so new fills start with rotation
	/// enabled.
	/// </summary>
	private bool rotateWithShape = true;

	private anf style;

	private float angle;

	private ke stops;

	private fho placement;

	private GradientRect transform;
}
