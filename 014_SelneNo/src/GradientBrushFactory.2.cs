/*
 * Builds a rendering brush for a rectangle from a CMX gradient description. Linear gradients
 * become a linear brush whose colour stops may be squeezed toward the middle by the edge offset,
 * and which is rotated by a centre-based transform. Elliptical gradients with at least two colours
 * become a path-gradient brush on an ellipse around the rectangle. Every other case falls back to
 * the brush that HatchBrushFactory produces for black.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;
using Aspose.Rendering;

internal sealed class GradientBrushFactory : IImageCropper
{
	private readonly CmxGradient gradient;

	private readonly IConverter2<CmxColor, ArgbColor> colorConverter;

	public GradientBrushFactory(CmxGradient gradient, IConverter2<CmxColor, ArgbColor> convert)
	{
		this.gradient = gradient;
		colorConverter = convert;
	}

	public BrushBase Crop(RectangleF size)
	{
		switch (gradient.Type)
		{
		case GradientTypes.Linear:
		{
			ColorStop[] Value;
			// With no edge offset, each colour keeps its own offset. Otherwise two extra stops pin
			// the first colour at 0 and the last colour at 1, and the original offsets are pulled
			// toward 0.5 by ScaleOffset.
			if (gradient.EdgeOffset == 0)
			{
				Value = new ColorStop[gradient.Colors.Length];
				for (int Value2 = 0; Value2 < gradient.Colors.Length; Value2++)
				{
					Value[Value2] = new ColorStop(colorConverter.Convert(gradient.Colors[Value2]), gradient.Offsets[Value2]);
				}
			}
			else
			{
				Value = new ColorStop[gradient.Colors.Length + 2];
				Value[0] = new ColorStop(colorConverter.Convert(gradient.Colors[0]), 0f);
				Value[Value.Length - 1] = new ColorStop(colorConverter.Convert(gradient.Colors[gradient.Colors.Length - 1]), 1f);
				for (int Value3 = 0; Value3 < gradient.Colors.Length; Value3++)
				{
					Value[Value3 + 1] = new ColorStop(colorConverter.Convert(gradient.Colors[Value3]), ScaleOffset(gradient.Offsets[Value3], gradient.EdgeOffset));
				}
			}
			LinearGradientBrush2 Value4 = new LinearGradientBrush2(new System.Drawing.RectangleF(size.X, size.Y, size.Width, size.Height), ArgbColor.ColorFF000000, ArgbColor.ColorFF000000);
			Value4.SetColorStops(Value);
			Value4.SetTransform(CreateTransform(size, gradient.Angle));
			return Value4;
		}
		case GradientTypes.Elliptical:
			if (gradient.Colors.Length > 1)
			{
				GarmenixPath Value5 = new GarmenixPath();
				GarmenixPathFigure Value6 = new GarmenixPathFigure();
				// Scaling the rectangle by √2 about its centre makes the inscribed ellipse pass
				// through the original corners, so the gradient covers the whole rectangle. Value8
				// ≈ 0.207 is the margin added on each side. For a 100×50 rectangle, the ellipse
				// box starts 20.7 left and 10.35 above the rectangle and measures 141.4×70.7.
				float Value7 = (float)Math.Sqrt(2.0);
				float Value8 = (Value7 - 1f) / 2f;
				System.Drawing.RectangleF Value10 = new System.Drawing.RectangleF(size.X - size.Width * Value8, size.Y - size.Height * Value8, size.Width * Value7, size.Height * Value7);
				Value6.AddGeometry(new EllipticalArc(Value10));
				Value5.AddChild(Value6);
				PathGradientBrush2 Value9 = new PathGradientBrush2(Value5, new System.Drawing.PointF(size.X + size.Width / 2f, size.Y + size.Height / 2f));
				Value9.SetColorStops(new ColorStop[gradient.Colors.Length]);
				int Value11;
				for (Value11 = 0; Value11 < Value9.GetColorStops().Length; Value11++)
				{
					ColorStop Value12 = new ColorStop(colorConverter.Convert(gradient.Colors[Value11]), gradient.Offsets[Value11]);
					Value9.GetColorStops()[Value11] = Value12;
				}
				// Areas outside the path take the colour of the final stop.
				Value9.FillColor = Value9.GetColorStops()[Value9.GetColorStops().Length - 1].GetColor();
				return Value9;
			}
			break;
		}
		return new HatchBrushFactory(ArgbColor.Black).Crop(size);
	}

	/// <summary>
	/// Returns the identity transform for empty bounds or a zero angle. Otherwise it moves the
	/// centre to the origin, scales both axes by the diagonal's projection onto the gradient
	/// direction, rotates, and moves the centre back. The angle is in radians: it is compared with
	/// Atan2 and converted to degrees only for Rotate.
	/// </summary>
	private static Transform2D CreateTransform(RectangleF bounds, float angle)
	{
		if (bounds.Width <= 0f || bounds.Height <= 0f || angle == 0f)
		{
			return new Transform2D();
		}
		double Value = Math.Sqrt(bounds.Width * bounds.Width + bounds.Height * bounds.Height);
		double Value2 = Math.Atan2(bounds.Height, bounds.Width);
		double Value3 = Math.Abs(angle - Value2);
		// For a 100×100 box at π/4, the angle difference is 0 and the projection is the full
		// diagonal, 141.4, so both axes scale by 1.414.
		double Value4 = Value * Math.Cos(Value3);
		Transform2D Value5 = new Transform2D();
		float Value6 = bounds.Width / 2f;
		float Value7 = bounds.Height / 2f;
		Value5.Translate(0f - bounds.X - Value6, 0f - bounds.Y - Value7, System.Drawing.Drawing2D.MatrixOrder.Append);
		Value5.Scale((float)Value4 / bounds.Width, (float)Value4 / bounds.Height, System.Drawing.Drawing2D.MatrixOrder.Append);
		Value5.Rotate((float)AngleConverter.ToDegrees(angle), System.Drawing.Drawing2D.MatrixOrder.Append);
		Value5.Translate(bounds.X + Value6, bounds.Y + Value7, System.Drawing.Drawing2D.MatrixOrder.Append);
		return Value5;
	}

	/// <summary>
	/// Shrinks an offset's distance from 0.5 by the factor 1 − edgeOffset/50. With edgeOffset 25
	/// the factor is 0.5, so offset 0.1 becomes 0.3 and offset 0.9 becomes 0.7. With edgeOffset 50
	/// every offset becomes 0.5.
	/// </summary>
	private static float ScaleOffset(float offset, ushort edgeOffset)
	{
		float Value = 1f - edgeOffset / 50f;
		if (offset < 0.5f)
		{
			float Value2 = 0.5f - offset;
			Value2 *= Value;
			return 0.5f - Value2;
		}
		float Value3 = offset - 0.5f;
		Value3 *= Value;
		return 0.5f + Value3;
	}
}
