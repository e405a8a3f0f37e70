/*
 * Holds gradient fill settings (a fill kind, an angle, a list of color stops and an anchor) and
 * turns them into a brush for a GDI+ path. CreateBrush measures the path. BuildColorBlend turns
 * the stops into a sorted, deduplicated, brightness-scaled blend spanning 0 to 1.
 * CreateGradientPath supplies the rectangle or circle that the BlendSource kinds fill. The stop
 * list is created lazily: EnsureStops and GetDash allocate it, while PeekStops returns null when
 * it does not exist.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class GradientFill4 : IPenSettings
{
	private FillKind3 fillKind = FillKind3.mra;

	private float angle;

	private GradientStopCollection stops;

	private AnchorKind anchor = AnchorKind.mqz;

	[System.Runtime.CompilerServices.SpecialName]
	public FillKind3 GetPen()
	{
		return fillKind;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetPen(FillKind3 value)
	{
		fillKind = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public float GetWidth()
	{
		return angle;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetWidth(float value)
	{
		angle = value;
	}

	internal GradientStopCollection EnsureStops()
	{
		if (stops == null)
		{
			stops = new GradientStopCollection();
		}
		return stops;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public IStopList GetDash()
	{
		if (stops == null)
		{
			stops = new GradientStopCollection();
		}
		return stops;
	}

	internal IStopList PeekStops()
	{
		return stops;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public AnchorKind GetBrush()
	{
		return anchor;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetBrush(AnchorKind value)
	{
		anchor = value;
	}

	internal Brush CreateBrush(GraphicsPath path, OutlinePen outline, bool unusedFlag, float brightness)
	{
		if (outline != null)
		{
			path.Widen(outline.Pen());
		}
		RectangleF rectangleF = ImageTextHelper.GetPathBounds(path);
		// Zero-area bounds cannot carry a gradient, so a transparent solid brush is returned.
		if (rectangleF.Width <= 0f || rectangleF.Height <= 0f)
		{
			return new SolidBrush(Color.Empty);
		}
		ColorBlend colorBlend = BuildColorBlend(brightness);
		// With no stops the fill falls back to solid white.
		if (colorBlend == null)
		{
			return new SolidBrush(Color.White);
		}
		if (GetPen() == FillKind3.mra)
		{
			// The red and green endpoints are placeholders that InterpolationColors replaces.
			return new LinearGradientBrush(rectangleF, Color.Red, Color.Green, GetWidth())
			{
				InterpolationColors = colorBlend
			};
		}
		if (GetPen() == FillKind3.mrb)
		{
			BlendSource rectangleBrush = new BlendSource(CreateGradientPath(rectangleF), GradientWrapMode.yst);
			rectangleBrush.SetInterpolationColors(colorBlend);
			return rectangleBrush;
		}
		if (GetPen() == FillKind3.mrc)
		{
			BlendSource radialBrush = new BlendSource(CreateGradientPath(rectangleF), GradientWrapMode.ysu);
			radialBrush.SetInterpolationColors(colorBlend);
			return radialBrush;
		}
		BlendSource pathBrush = new BlendSource(path, GradientWrapMode.ysv);
		if (colorBlend != null)
		{
			pathBrush.SetInterpolationColors(colorBlend);
		}
		return pathBrush;
	}

	private ColorBlend BuildColorBlend(float brightness)
	{
		if (stops == null || stops.Count == 0)
		{
			return null;
		}
		ArrayList arrayList = new ArrayList();
		for (int i = 0; i < stops.Count; i++)
		{
			arrayList.Add(stops[i]);
		}
		fqu value = new fqu();
		arrayList.Sort(value);
		for (int i = 1; i < arrayList.Count; i++)
		{
			ColorStop current = (ColorStop)arrayList[i];
			ColorStop previous = (ColorStop)arrayList[i - 1];
			if (arrayList.Count == 1)
			{
				break;
			}
			// Of two neighbouring stops whose positions differ by less than 1e-5, the later one is
			// dropped, and i steps back so the next stop is compared with the one kept.
			if (Math.Abs(current.ahii() - previous.ahii()) < 1E-05f)
			{
				arrayList.RemoveAt(i);
				i--;
			}
		}
		int count = arrayList.Count;
		ArrayList colors = new ArrayList();
		ArrayList positions = new ArrayList();
		for (int j = 0; j < count; j++)
		{
			ColorStop stop = (ColorStop)arrayList[j];
			Color color = stop.ahih();
			byte alpha = color.A;
			color = stop.ahih();
			// Brightness scales red, green and blue but not alpha, and nothing clamps the result,
			// so a product above 255 makes Color.FromArgb throw.
			int r = (int)((float)(int)color.R * brightness);
			color = stop.ahih();
			int g = (int)((float)(int)color.G * brightness);
			color = stop.ahih();
			Color stopColor = Color.FromArgb(alpha, r, g, (int)((float)(int)color.B * brightness));
			// Stop positions are held as percentages, so 25 becomes 0.25.
			float position = (float)(stop.ahii() / 100f);
			colors.Add(stopColor);
			positions.Add(position);
			// A blend must start at 0 and end at 1, so the end colors are repeated there: stops at
			// 20 and 80 give positions 0, 0.2, 0.8 and 1.
			if (j == 0 && position != 0f)
			{
				colors.Insert(0, stopColor);
				positions.Insert(0, 0);
			}
			if (j == count - 1 && position != 1f)
			{
				colors.Add(stopColor);
				positions.Add(1);
			}
		}
		Color[] array = new Color[colors.Count];
		float[] array2 = new float[positions.Count];
		// For the BlendSource kinds the blend is mirrored, so colors A, B, C at 0, 0.25, 1 become
		// C, B, A at 0, 0.75, 1.
		bool reversed = GetPen() != FillKind3.mra;
		for (int k = 0; k < colors.Count; k++)
		{
			int index = k;
			if (reversed)
			{
				index = colors.Count - 1 - k;
			}
			Color color = (Color)colors[index];
			float num = (float)Convert.ToDouble(positions[index]);
			num = (reversed ? (1f - num) : num);
			array[k] = color;
			array2[k] = num;
		}
		return new ColorBlend
		{
			Colors = array,
			Positions = array2
		};
	}

	private GraphicsPath CreateGradientPath(RectangleF bounds)
	{
		GraphicsPath graphicsPath = new GraphicsPath();
		if (GetBrush() == AnchorKind.mqz)
		{
			if (GetPen() == FillKind3.mrb)
			{
				graphicsPath.AddRectangle(bounds);
			}
			else
			{
				// The radius is half the diagonal, so the circle passes through all four corners;
				// a 6 by 8 box gives radius 5.
				float num = (float)Math.Sqrt(bounds.Width / 2f * (bounds.Width / 2f) + bounds.Height / 2f * (bounds.Height / 2f));
				PointF pointF = new PointF(bounds.Left + bounds.Width / 2f, bounds.Top + bounds.Height / 2f);
				graphicsPath.AddEllipse(pointF.X - num, pointF.Y - num, 2f * num, 2f * num);
			}
		}
		else
		{
			PointF pointF = PointF.Empty;
			if (GetBrush() == AnchorKind.mqx)
			{
				pointF = new PointF(bounds.Left, bounds.Bottom);
			}
			else if (GetBrush() == AnchorKind.mqy)
			{
				pointF = new PointF(bounds.Right, bounds.Bottom);
			}
			else if (GetBrush() == AnchorKind.mqv)
			{
				pointF = new PointF(bounds.Left, bounds.Top);
			}
			else
			{
				pointF = new PointF(bounds.Right, bounds.Top);
			}
			// From a corner, the rectangle is twice the size of the bounds and centred on that
			// corner. The circle's radius is the full diagonal (10 for 6 by 8), so it reaches the
			// opposite corner.
			if (GetPen() == FillKind3.mrb)
			{
				RectangleF rect = RectangleF.Empty;
				rect.X = pointF.X - bounds.Width;
				rect.Y = pointF.Y - bounds.Height;
				rect.Width = 2f * bounds.Width;
				rect.Height = 2f * bounds.Height;
				graphicsPath.AddRectangle(rect);
			}
			else
			{
				float num = (float)Math.Sqrt(bounds.Width * bounds.Width + bounds.Height * bounds.Height);
				graphicsPath.AddEllipse(pointF.X - num, pointF.Y - num, 2f * num, 2f * num);
			}
		}
		return graphicsPath;
	}

	internal bool IsSameAs(GradientFill4 other)
	{
		if (other == null)
		{
			return false;
		}
		if (GetPen() != other.GetPen())
		{
			return false;
		}
		if ((double)GetWidth() != (double)other.GetWidth())
		{
			return false;
		}
		if (GetBrush() != other.GetBrush())
		{
			return false;
		}
		if (GetPen() != other.GetPen())
		{
			return false;
		}
		// EnsureStops allocates empty lists on both objects when they are missing, so after this
		// call PeekStops no longer returns null for either.
		if (!EnsureStops().SameAs(other.EnsureStops()))
		{
			return false;
		}
		return true;
	}

	public void Reset()
	{
		if (PeekStops() != null)
		{
			for (int i = 0; i < EnsureStops().Count; i++)
			{
				EnsureStops()[i].ahih(ChartGeometry.ToGrayscale(EnsureStops()[i].ahih()));
			}
		}
	}

	internal void CopyFrom(GradientFill4 source)
	{
		fillKind = source.fillKind;
		angle = source.angle;
		anchor = source.anchor;
		// When the source has no stops, this object's own stops are left as they were, not
		// cleared.
		if (source.PeekStops() == null)
		{
			return;
		}
		if (stops != null)
		{
			stops.Clear();
		}
		// Clearing first means the stop added in each pass sits at index i, where its ahih value
		// is then set from the source stop's ahij().
		for (int i = 0; i < source.EnsureStops().Count; i++)
		{
			EnsureStops().Add(source.EnsureStops()[i].ahih(), source.EnsureStops()[i].ahii());
			EnsureStops()[i].ahih(source.EnsureStops()[i].ahij());
		}
	}
}
