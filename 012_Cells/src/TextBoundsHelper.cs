/*
 * Draws a custom shape inside a rectangle. BuildOutlinePaths turns two adjustment values into a
 * geometry of constants, formulas, handles, one curved path and two connection sites, then
 * evaluates it against the given bounds. Draw places the bounds at the current position, saves the
 * graphics state and enables antialiasing. It strokes each path with the outline pen, draws the
 * content and then restores the saved state.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class TextBoundsHelper : ShapeBase3
{
	internal static GraphicsPath[] BuildOutlinePaths(Shape2 shape, RectangleF bounds)
	{
		long adjust1 = default(long);
		long adjust2 = default(long);
		// The list is read only when it holds at least two values. Otherwise both values fall back
		// to 50000.
		if (shape.GetAdjustments() != null)
		{
			if (shape.GetAdjustments().avsr.Count > 1)
			{
				adjust1 = System.Convert.ToInt64(shape.GetAdjustments().avsr[0]);
				adjust2 = System.Convert.ToInt64(shape.GetAdjustments().avsr[1]);
			}
			else
			{
				adjust1 = 50000L;
				adjust2 = 50000L;
			}
		}
		else
		{
			adjust1 = 50000L;
			adjust2 = 50000L;
		}
		// The two MultiplyDivide formulas divide by 100000, so an adjustment of 50000 scales their
		// product by one half.
		ShapeGeometry geometry = new ShapeGeometry(new ConstantEntry[2]
		{
			new ConstantEntry(StringPool.Lookup(-187703640), adjust1),
			new ConstantEntry(StringPool.Lookup(-187703674), adjust2)
		}, new Instruction[10]
		{
			new Instruction(StringPool.Lookup(-187858914), ElementKind.MultiplyDivide, -27273042329602L, 27273042316901L, 100000L, false),
			new Instruction(StringPool.Lookup(-187829939), ElementKind.AddDivide, -27273042329608L, -27273042329612L, 2L, false),
			new Instruction(StringPool.Lookup(-188071362), ElementKind.AddDivide, -27273042329610L, -27273042329612L, 2L, false),
			new Instruction(StringPool.Lookup(-188071423), ElementKind.AddDivide, -27273042329612L, -27273042329614L, 2L, false),
			new Instruction(StringPool.Lookup(-188070797), ElementKind.AddDivide, -27273042329614L, -27273042329610L, 2L, false),
			new Instruction(StringPool.Lookup(-188070790), ElementKind.MultiplyDivide, -27273042329603L, 27273042316902L, 100000L, false),
			new Instruction(StringPool.Lookup(-187829932), ElementKind.AddDivide, -27273042329609L, -27273042329617L, 2L, false),
			new Instruction(StringPool.Lookup(-187829921), ElementKind.AddDivide, -27273042329609L, -27273042329618L, 2L, false),
			new Instruction(StringPool.Lookup(-188070808), ElementKind.AddDivide, -27273042329618L, -27273042329617L, 2L, false),
			new Instruction(StringPool.Lookup(-188070835), ElementKind.AddDivide, -27273042329611L, -27273042329617L, 2L, false)
		}, null, new SessionSnapshot[2]
		{
			new SessionSnapshot(false, 27273042316901L, -2147483647L, 2147483647L, long.MaxValue, long.MaxValue, long.MaxValue, -27273042329612L, -27273042329618L),
			new SessionSnapshot(false, long.MaxValue, long.MaxValue, long.MaxValue, 27273042316902L, -2147483647L, 2147483647L, -27273042329614L, -27273042329617L)
		}, new PathSegmentData[1]
		{
			new PathSegmentData(new PathPointType2[4]
			{
				PathPointType2.MoveTo,
				PathPointType2.CubicBezierTo,
				PathPointType2.CubicBezierTo,
				PathPointType2.CubicBezierTo
			}, new long[20]
			{
				-27273042329608L,
				-27273042329609L,
				-27273042329613L,
				-27273042329609L,
				-27273042329612L,
				-27273042329619L,
				-27273042329612L,
				-27273042329618L,
				-27273042329612L,
				-27273042329620L,
				-27273042329615L,
				-27273042329617L,
				-27273042329614L,
				-27273042329617L,
				-27273042329616L,
				-27273042329617L,
				-27273042329610L,
				-27273042329621L,
				-27273042329610L,
				-27273042329611L
			}, 0L, 0L, Alignment7.Normal, true, true)
		}, new ConnectionSite(-27273042329608L, -27273042329609L), new ConnectionSite(-27273042329610L, -27273042329611L));
		geometry.SetPresetKind(GeometryKind.Custom);
		// Paths are evaluated against the position and size of the given bounds.
		return geometry.BuildPaths(bounds.X, bounds.Y, bounds.Width, bounds.Height);
	}

	internal override void Draw()
	{
		// The bounds use the current drawing position with the shape's own width and height.
		RectangleF rectangleF = new RectangleF(currentX, currentY, bssi.GetBounds().Width, bssi.GetBounds().Height);
		GraphicsPath[] paths = BuildOutlinePaths(bssi, rectangleF);
		int count = paths.Length;
		// When no paths come back, nothing is drawn, including the content.
		if (count > 0)
		{
			// The state saved here is restored after the content is drawn, so the antialias
			// setting does not carry over to later drawing.
			GraphicsState state = bsse.lpx();
			bsse.lpn(SmoothingMode.AntiAlias, true);
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddRectangle(rectangleF);
			BrushTransforms.CreatePenForShape(bssi.GetHandler(), graphicsPath);
			OutlinePen fill = BrushTransforms.CreatePen(bssi.GetOutline());
			for (int i = 0; i < count; i++)
			{
				// Each path is stroked only while the outline's bcjx() is false; the check is
				// repeated for every path.
				if (!bssi.GetOutline().bcjx())
				{
					bsse.lpn(fill, paths[i]);
				}
			}
			DrawContent();
			bsse.lpn(state);
			graphicsPath.Dispose();
		}
	}
}
