/*
 * Adapts a System.Drawing LinearGradientBrush to the BrushProvider contract. The constructors
 * mirror the brush's own, and the other methods pass blend, colors, gamma, wrap mode and transform
 * calls straight through to it. CreateBrush hands out the live brush, Clone makes an independent
 * copy, and Dispose releases the brush, so each wrapper owns exactly one brush.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class GradientBrushWrapper : BrushProvider
{
	/// <summary>
	/// The wrapper's only state, which every method forwards to. It is null only in an instance
	/// made by the private constructor, before Clone assigns it.
	/// </summary>
	private LinearGradientBrush brush;

	/// <summary>
	/// Returns the wrapped instance itself, not a copy, so changes made through the returned brush
	/// show up here, and disposing the wrapper disposes that brush too.
	/// </summary>
	public override Brush CreateBrush()
	{
		return brush;
	}

	public GradientBrushWrapper(Point start, Point end, Color startColor, Color endColor)
	{
		brush = new LinearGradientBrush(start, end, startColor, endColor);
	}

	public GradientBrushWrapper(PointF start, PointF end, Color startColor, Color endColor)
	{
		brush = new LinearGradientBrush(start, end, startColor, endColor);
	}

	public GradientBrushWrapper(Rectangle rect, Color startColor, Color endColor, LinearGradientMode mode)
	{
		brush = new LinearGradientBrush(rect, startColor, endColor, mode);
	}

	public GradientBrushWrapper(Rectangle rect, Color startColor, Color endColor, float angle)
	{
		brush = new LinearGradientBrush(rect, startColor, endColor, angle);
	}

	public GradientBrushWrapper(RectangleF rect, Color startColor, Color endColor, LinearGradientMode mode)
	{
		brush = new LinearGradientBrush(rect, startColor, endColor, mode);
	}

	public GradientBrushWrapper(RectangleF rect, Color startColor, Color endColor, float angle)
	{
		brush = new LinearGradientBrush(rect, startColor, endColor, angle);
	}

	public GradientBrushWrapper(Rectangle rect, Color startColor, Color endColor, float angle, bool isAngleScaleable)
	{
		brush = new LinearGradientBrush(rect, startColor, endColor, angle, isAngleScaleable);
	}

	public GradientBrushWrapper(RectangleF rect, Color startColor, Color endColor, float angle, bool isAngleScaleable)
	{
		brush = new LinearGradientBrush(rect, startColor, endColor, angle, isAngleScaleable);
	}

	/// <summary>
	/// Used by Clone, which sets the brush immediately through its object initializer.
	/// </summary>
	private GradientBrushWrapper()
	{
	}

	public Blend GetBlend()
	{
		return brush.Blend;
	}

	public void SetBlend(Blend blend)
	{
		brush.Blend = blend;
	}

	public bool GetGammaCorrection()
	{
		return brush.GammaCorrection;
	}

	public void SetGammaCorrection(bool value)
	{
		brush.GammaCorrection = value;
	}

	public Color[] GetLinearColors()
	{
		return brush.LinearColors;
	}

	public void SetLinearColors(Color[] colors)
	{
		brush.LinearColors = colors;
	}

	public ColorBlend GetInterpolationColors()
	{
		return brush.InterpolationColors;
	}

	public void SetInterpolationColors(ColorBlend blend)
	{
		brush.InterpolationColors = blend;
	}

	public RectangleF GetRectangle()
	{
		return brush.Rectangle;
	}

	public Matrix GetTransform()
	{
		return brush.Transform;
	}

	public void SetTransform(Matrix matrix)
	{
		brush.Transform = matrix;
	}

	public WrapMode GetWrapMode()
	{
		return brush.WrapMode;
	}

	public void SetWrapMode(WrapMode mode)
	{
		brush.WrapMode = mode;
	}

	/// <summary>
	/// The overloads without a MatrixOrder use the brush's default order, which in System.Drawing
	/// is Prepend; the Ordered variants let the caller pick Append.
	/// </summary>
	public void MultiplyBy(Matrix matrix)
	{
		brush.MultiplyTransform(matrix);
	}

	public void MultiplyByOrdered(Matrix matrix, MatrixOrder order)
	{
		brush.MultiplyTransform(matrix, order);
	}

	public void ResetTransform()
	{
		brush.ResetTransform();
	}

	public void RotateBy(float angle)
	{
		brush.RotateTransform(angle);
	}

	public void RotateByOrdered(float angle, MatrixOrder order)
	{
		brush.RotateTransform(angle, order);
	}

	public void ScaleBy(float sx, float sy)
	{
		brush.ScaleTransform(sx, sy);
	}

	public void ScaleByOrdered(float sx, float sy, MatrixOrder order)
	{
		brush.ScaleTransform(sx, sy, order);
	}

	/// <summary>
	/// Replaces the brush's current Blend with a triangular falloff peaking at focus, a position
	/// from 0 to 1 along the gradient.
	/// </summary>
	public void SetTriangularShape(float focus)
	{
		brush.SetBlendTriangularShape(focus);
	}

	public void SetTriangularShapeFocus(float focus, float scale)
	{
		brush.SetBlendTriangularShape(focus, scale);
	}

	/// <summary>
	/// Like the triangular shape but with a bell-curve falloff, which also replaces any Blend set
	/// earlier.
	/// </summary>
	public void SetBellShape(float focus)
	{
		brush.SetSigmaBellShape(focus);
	}

	public void SetBellShapeFocus(float focus, float scale)
	{
		brush.SetSigmaBellShape(focus, scale);
	}

	public void TranslateBy(float dx, float dy)
	{
		brush.TranslateTransform(dx, dy);
	}

	public void TranslateByOrdered(float dx, float dy, MatrixOrder order)
	{
		brush.TranslateTransform(dx, dy, order);
	}

	/// <summary>
	/// Clones the underlying brush so the copy can be transformed and disposed without affecting
	/// the original.
	/// </summary>
	public override object Clone()
	{
		return new GradientBrushWrapper
		{
			brush = (LinearGradientBrush)brush.Clone()
		};
	}

	/// <summary>
	/// After this, the brush returned by CreateBrush is disposed as well, because it is the same
	/// object.
	/// </summary>
	public override void Dispose()
	{
		brush.Dispose();
	}

	private bool IsEqualTo(GradientBrushWrapper other)
	{
		// Delegates to the brush's own Equals, so two wrappers match only when their
		// LinearGradientBrush instances compare equal.
		return object.Equals(brush, other.brush);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (this == obj)
		{
			return true;
		}
		// Uses an is test rather than the exact type check BoundNode uses, but the class is
		// sealed, so both accept the same objects.
		if (obj is GradientBrushWrapper)
		{
			return IsEqualTo((GradientBrushWrapper)obj);
		}
		return false;
	}

	public override int GetHashCode()
	{
		// A null brush hashes to 0, which matches Equals treating two null brushes as equal.
		if (brush == null)
		{
			return 0;
		}
		return brush.GetHashCode();
	}
}
