/*
 * Holds a label's integer shape, gap sizes, a parent color source and optional minimum sizes
 * stored as floats. ArrangeBounds derives a scale from fixed matrix terms and caps it by the
 * minimum sizes. It then scales the shape's corners and pads a copy of the bounds. Its out value
 * is always the stored shape.
 */
using System;

internal sealed class LabelPlacement : RgbColorSource
{
	private double gapWidth;

	private double gapHeight;

	private RgbColorSource parent;

	private IntRectangle shape;

	private float[] minSizes;

	public LabelPlacement(object node, IntRectangle bounds, IGeometryHelper helper, double width, double height, double[] scale)
	{
		SetGapHeight(width);
		SetGapWidth(height);
		SetShape(bounds);
		SetMinSizes(scale);
	}

	public object NewState()
	{
		return new object();
	}

	public void ApplyState(object obj)
	{
	}

	public IntRectangle GetShape()
	{
		return shape;
	}

	public IntRectangle GetShapeView()
	{
		return GetShape();
	}

	public void SetShape(IntRectangle val)
	{
		shape = val;
	}

	public RgbColorSource GetParent()
	{
		return parent;
	}

	public void SetParent(RgbColorSource val)
	{
		parent = val;
	}

	public double GetGapWidth()
	{
		return gapWidth;
	}

	public void SetGapWidth(double val)
	{
		gapWidth = val;
	}

	public void ArrangeBounds(out IntRectangle g)
	{
		double scaleX;
		double scaleY;
		Offset2D[] corners;
		FloatRect bounds = (FloatRect)GetShape();
		FloatRect.Intersect(bounds, (FloatRect)GetShape());
		AffineMatrix8 transform = new AffineMatrix8();
		AffineMatrix8 scaling;
		FloatRect fr = bounds;
		g = shape;
		// A zero-width or zero-height shape returns right after g is set.
		if (fr.GetWidth() == 0f || fr.GetHeight() == 0f)
		{
			return;
		}
		double m11 = 1.0;
		double m12 = 1.0;
		double m21 = 1.0;
		double m22 = 1.0;
		transform.GetTranslateX();
		transform.GetTranslateY();
		// With all four terms at 1.0, both scales come out as sqrt(2), about 1.414.
		scaleX = Math.Sqrt(m11 * m11 + m12 * m12);
		scaleY = Math.Sqrt(m21 * m21 + m22 * m22);
		if (scaleX == 0.0 || scaleY == 0.0)
		{
			return;
		}
		if (minSizes != null)
		{
			// A minimum size of 2 caps the scale at 0.5, since 1.414 > 0.5. A size of 0.5 gives a
			// cap of 2 and leaves 1.414 unchanged. Zero or negative sizes skip the cap.
			if (minSizes[0] > 0f && scaleX > 1f / minSizes[0])
			{
				scaleX = 1f / minSizes[0];
			}
			if (minSizes[1] > 0f && scaleY > 1f / minSizes[1])
			{
				scaleY = 1f / minSizes[1];
			}
		}
		scaling = new AffineMatrix8();
		scaling.Scale((float)scaleX, (float)scaleY);
		corners = new Offset2D[2]
		{
			new Offset2D(fr.GetX(), fr.GetY()),
			new Offset2D(fr.GetX() + fr.GetWidth(), fr.GetY() + fr.GetHeight())
		};
		scaling.TransformPoints(corners);
		fr.SetX(corners[0].GetX());
		fr.SetY(corners[0].GetY());
		fr.SetWidth(corners[1].GetX() - fr.GetX());
		fr.SetHeight(corners[1].GetY() - fr.GetY());
		// The padding is 2/scale on each side, so a scale of 0.5 moves X left by 4 and widens the
		// bounds by 8.
		bounds.SetX((float)(bounds.GetX() - 2.0 / scaleX));
		bounds.SetY((float)(bounds.GetY() - 2.0 / scaleY));
		bounds.SetWidth((float)(bounds.GetWidth() + 4.0 / scaleX));
		bounds.SetHeight((float)(bounds.GetHeight() + 4.0 / scaleY));
	}

	public double GetGapHeight()
	{
		return gapHeight;
	}

	public void SetGapHeight(double val)
	{
		gapHeight = val;
	}

	public double[] GetMinSizes()
	{
		// Returns a new double array, so callers cannot change the stored floats through it.
		if (minSizes == null)
		{
			return null;
		}
		return new double[2]
		{
			minSizes[0],
			minSizes[1]
		};
	}

	public void SetMinSizes(double[] val)
	{
		if (val == null)
		{
			minSizes = null;
			return;
		}
		// The value needs at least two elements. The existing float array is reused, and the
		// values are narrowed to float.
		if (minSizes == null)
		{
			minSizes = new float[2];
		}
		minSizes[0] = (float)val[0];
		minSizes[1] = (float)val[1];
	}
}
