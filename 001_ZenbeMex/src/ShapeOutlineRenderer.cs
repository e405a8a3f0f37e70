/*
 * Draws a shape-based shadow effect for a group of source shapes, either through the pattern
 * builder or one shape at a time. Each converted shape is offset and turned into a hole in a frame
 * that covers the shadow bounds. It is then drawn as an outline effect or a stroke, clipped to its
 * offset outline and added to one group, and the original alpha is applied to that group at the
 * end.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ShapeOutlineRenderer : ShadowRendererBase
{
	private readonly ShadowFormat shadow;

	internal ShapeOutlineRenderer(ShadowFormat shadow, ShadowRenderSettings settings)
		: base(settings)
	{
		this.shadow = shadow;
	}

	public override GradientBrush Render(GradientBrush source)
	{
		ColorValue color = shadow.GetCachedLayout().GetColor(GetSettings().GetThemeContext(), (ColorConverter)null);
		ShadowOffset offset = new ShadowOffset(shadow, GetSettings().GetThemeContext());
		RectangleF bounds;
		float distance;
		TransformMatrix transform;
		GradientBrush result, clipped;
		int alpha;
		GradientBrush shadowShape, holder;
		RectangleF shiftedBounds;
		PathGroup clip;
		PathFigure frame;
		if (GetSettings().IsPatternMode())
		{
			Point pattern = new Point(Scale(offset.GetOffsetX(0)), Scale(offset.GetOffsetY(0)));
			return ShadowPatternBuilder.Build(GetSettings(), Scale(source), Scale(shadow.DistanceX()), color, GetTransform(), pattern);
		}
		ShapeOutlineConverter converter = new ShapeOutlineConverter(offset);
		ICollection<Shape2> shapes = converter.ConvertShapes(source, false);
		transform = new TransformMatrix();
		transform.Translate((float)offset.GetOffsetX(0), (float)offset.GetOffsetY(0), MatrixOrder.Prepend);
		bounds = GetMeasurer().GetBounds(source);
		shiftedBounds = transform.TransformBounds(bounds);
		// The bounds cover both the original and the offset shapes. For Glow they grow by the
		// distance on every side, so 0,0,10,10 with distance 2 becomes -2,-2,14,14.
		bounds = RectangleF.Union(bounds, shiftedBounds);
		if (GetSettings().GetShadowKind() == ShadowKind.Glow)
		{
			distance = (float)shadow.DistanceX();
			bounds = new RectangleF(bounds.X - distance, bounds.Y - distance, bounds.Width + 2f * distance, bounds.Height + 2f * distance);
		}
		alpha = color.GetAlpha();
		// Shapes are drawn fully opaque, and the saved alpha is applied once to the whole result
		// at the end.
		color = new ColorValue(255, color);
		result = new GradientBrush(null);
		foreach (Shape2 shape in shapes)
		{
			// The clip is taken before the frame figure is added, so it holds only the shape's own
			// figures moved by the offset.
			clip = CreateClip(shape, transform);
			frame = PathFigure.FromRectangle(bounds);
			shape.GetPath().GetFigures().Add(frame);
			// With alternate fill, the frame rectangle and the shape outline together fill the
			// area inside the frame but outside the shape.
			shape.GetPath().SetFillMode(FillMode.Alternate);
			if (GetSettings().GetShadowKind() == ShadowKind.Outline)
			{
				shadowShape = ShadowEffects.Apply(shape, shadow.DistanceX(), color, GetSettings().GetBlurMode(), true, GetSettings().GetQuality());
			}
			else
			{
				shape.SetBrush(new SolidBrush(color));
				holder = new GradientBrush(null);
				holder.AddChild(shape);
				ValueList values = new ValueList();
				values.Add((double)Scale(shadow.DistanceX()));
				values.Add(new ColorValue(255, color));
				shadowShape = ((IStyleResolver)new StrokeStyleResolver(values, GetSettings())).Resolve(holder);
			}
			clipped = new GradientBrush(null);
			clipped.SetClip(clip);
			clipped.AddChild(shadowShape);
			result.AddChild(clipped);
		}
		if (alpha != 255)
		{
			return ShadowEffects.Apply(result, alpha, GetSettings().GetBlurMode(), GetSettings().GetQuality());
		}
		return result;
	}

	private static PathGroup CreateClip(Shape2 shape, TransformMatrix transform)
	{
		TransformMatrix matrix = transform.Clone();
		PathGroup clip = new PathGroup();
		for (int i = 0; i < shape.GetPath().GetFigureCount(); i++)
		{
			PathFigure figure = shape.GetPath().GetFigures()[i].Clone();
			figure.Transform(matrix);
			clip.GetFigures().Add(figure);
		}
		return clip;
	}
}
