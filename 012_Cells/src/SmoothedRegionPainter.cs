/*
 * Paints a custom shape with three adjustable values, and also supplies a static helper that
 * computes five anchor points for a similar outline. Draw reads the adjusts from the shape
 * settings and builds a ShapeGeometry of formulas, handles and three path segments. It turns the
 * geometry into graphics paths for the box at currentX, currentY, fills and strokes them under
 * antialiasing, then restores the canvas state. ComputeBubblePoints works only from a rectangle
 * and an optional item that holds ratios.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class SmoothedRegionPainter : ShapeBase3
{
	internal override void Draw()
	{
		long adjust1 = 0L;
		long adjust2 = 0L;
		long adjust3 = 0L;
		// Without settings, or with fewer than three adjusts, the three fall back to 25000,
		// 50000 and 25000. ComputeBubblePoints uses the same proportions as 0.25, 0.5 and 0.25 of
		// the size.
		if (ShapeSettings.bfno() != null)
		{
			if (ShapeSettings.bfno().avsr.Count > 2)
			{
				// Only the first three adjust values are read and any further ones are ignored.
				// Each passes through Convert.ToInt64, which throws if a value cannot be
				// converted.
				adjust1 = System.Convert.ToInt64(ShapeSettings.bfno().avsr[0]);
				adjust2 = System.Convert.ToInt64(ShapeSettings.bfno().avsr[1]);
				adjust3 = System.Convert.ToInt64(ShapeSettings.bfno().avsr[2]);
			}
			else
			{
				adjust1 = 25000L;
				adjust2 = 50000L;
				adjust3 = 25000L;
			}
		}
		else
		{
			adjust1 = 25000L;
			adjust2 = 50000L;
			adjust3 = 25000L;
		}
		// The geometry takes, in order: the three adjusts under pooled names, 46 formula
		// instructions, five connectors, three handles, three path segments and two connection
		// sites. In each segment the value count matches two values per point of type 1 or 2, four
		// per type 3 and none for type 0, so 7 types take 16 values, 5 take 12 and 11 take 30.
		// Only the last four instructions carry the true flag, and only the third segment sets its
		// first boolean.
		ShapeGeometry geometry = new ShapeGeometry(new ConstantEntry[3]
		{
			new ConstantEntry(StringPool.Lookup(-187703640), adjust1),
			new ConstantEntry(StringPool.Lookup(-187703674), adjust2),
			new ConstantEntry(StringPool.Lookup(-188087390), adjust3)
		}, new Instruction[46]
		{
			new Instruction(StringPool.Lookup(-188070828), (ElementKind)0, 50000L, -27273042329602L, -27273042329604L, false),
			new Instruction(StringPool.Lookup(-188070822), (ElementKind)11, 0L, 27273042316902L, -27273042329612L, false),
			new Instruction(StringPool.Lookup(-188058047), (ElementKind)11, 0L, 27273042316901L, 100000L, false),
			new Instruction(StringPool.Lookup(-187821328), (ElementKind)0, -27273042329604L, -27273042329614L, 100000L, false),
			new Instruction(StringPool.Lookup(-188070867), (ElementKind)0, -27273042329604L, -27273042329613L, 100000L, false),
			new Instruction(StringPool.Lookup(-188069750), (ElementKind)2, -27273042329615L, -27273042329616L, 4L, false),
			new Instruction(StringPool.Lookup(-187996405), (ElementKind)1, -27273042329654L, 0L, -27273042329617L, false),
			new Instruction(StringPool.Lookup(-188069056), (ElementKind)0, -27273042329618L, 2L, 1L, false),
			new Instruction(StringPool.Lookup(-188069045), (ElementKind)0, -27273042329619L, -27273042329619L, 1L, false),
			new Instruction(StringPool.Lookup(-188069060), (ElementKind)0, -27273042329615L, -27273042329615L, 1L, false),
			new Instruction(StringPool.Lookup(-188069113), (ElementKind)1, -27273042329620L, 0L, -27273042329621L, false),
			new Instruction(StringPool.Lookup(-188069111), (ElementKind)14, -27273042329622L, 0L, 0L, false),
			new Instruction(StringPool.Lookup(-188067974), (ElementKind)0, -27273042329623L, -27273042329603L, -27273042329619L, false),
			new Instruction(StringPool.Lookup(-188070860), (ElementKind)0, 100000L, -27273042329624L, -27273042329604L, false),
			new Instruction(StringPool.Lookup(-188070854), (ElementKind)11, 0L, 27273042316903L, -27273042329625L, false),
			new Instruction(StringPool.Lookup(-188070899), (ElementKind)0, -27273042329604L, 27273042316903L, 100000L, false),
			new Instruction(StringPool.Lookup(-188071362), (ElementKind)1, -27273042329618L, -27273042329615L, 0L, false),
			new Instruction(StringPool.Lookup(-188069731), (ElementKind)0, -27273042329603L, -27273042329603L, 1L, false),
			new Instruction(StringPool.Lookup(-188069020), (ElementKind)0, -27273042329627L, -27273042329627L, 1L, false),
			new Instruction(StringPool.Lookup(-188069009), (ElementKind)1, -27273042329629L, 0L, -27273042329630L, false),
			new Instruction(StringPool.Lookup(-188069002), (ElementKind)14, -27273042329631L, 0L, 0L, false),
			new Instruction(StringPool.Lookup(-187918119), (ElementKind)0, -27273042329632L, -27273042329618L, -27273042329603L, false),
			new Instruction(StringPool.Lookup(-188070797), (ElementKind)1, -27273042329618L, -27273042329633L, 0L, false),
			new Instruction(StringPool.Lookup(-188070892), (ElementKind)1, -27273042329628L, -27273042329633L, 0L, false),
			new Instruction(StringPool.Lookup(-188068999), (ElementKind)1, -27273042329616L, 0L, -27273042329615L, false),
			new Instruction(StringPool.Lookup(-188070881), (ElementKind)0, -27273042329636L, 1L, 2L, false),
			new Instruction(StringPool.Lookup(-188071423), (ElementKind)1, -27273042329634L, 0L, -27273042329637L, false),
			new Instruction(StringPool.Lookup(-188070682), (ElementKind)1, -27273042329635L, -27273042329637L, 0L, false),
			new Instruction(StringPool.Lookup(-188070679), (ElementKind)0, -27273042329616L, 1L, 2L, false),
			new Instruction(StringPool.Lookup(-188070669), (ElementKind)1, -27273042329610L, 0L, -27273042329640L, false),
			new Instruction(StringPool.Lookup(-187829932), (ElementKind)1, -27273042329609L, -27273042329627L, 0L, false),
			new Instruction(StringPool.Lookup(-187996183), (ElementKind)5, -27273042329627L, -27273042329633L, 0L, false),
			new Instruction(StringPool.Lookup(-188070662), (ElementKind)1, 0L, 0L, -27273042329643L, false),
			new Instruction(StringPool.Lookup(-188070711), (ElementKind)1, -27273042329609L, -27273042329624L, 0L, false),
			new Instruction(StringPool.Lookup(-188070704), (ElementKind)2, -27273042329618L, -27273042329628L, 2L, false),
			new Instruction(StringPool.Lookup(-188068892), (ElementKind)0, -27273042329615L, 1L, 2L, false),
			new Instruction(StringPool.Lookup(-188070693), (ElementKind)5, -27273042329624L, -27273042329647L, 0L, false),
			new Instruction(StringPool.Lookup(-188071702), (ElementKind)1, -27273042329648L, 0L, -27273042329643L, false),
			new Instruction(StringPool.Lookup(-188070029), (ElementKind)1, 0L, 0L, -27273042329649L, false),
			new Instruction(StringPool.Lookup(-188070758), (ElementKind)1, -27273042329655L, 0L, -27273042329643L, false),
			new Instruction(StringPool.Lookup(-188070734), (ElementKind)1, -27273042329643L, -27273042329648L, 0L, false),
			new Instruction(StringPool.Lookup(-188070737), (ElementKind)1, -27273042329655L, 0L, -27273042329648L, false),
			new Instruction(StringPool.Lookup(-188068063), (ElementKind)0, -27273042329602L, 1L, 2L, true),
			new Instruction(StringPool.Lookup(-188068089), (ElementKind)0, -27273042329601L, 1L, 4L, true),
			new Instruction(StringPool.Lookup(-188068221), (ElementKind)0, -27273042329601L, 3L, 4L, true),
			new Instruction(StringPool.Lookup(-188068035), (ElementKind)0, -27273042329601L, 1L, 2L, true)
		}, new Connector[5]
		{
			new Connector(-27273042329641L, -27273042329609L, -27273042329656L),
			new Connector(-27273042329638L, -27273042329642L, -27273042329656L),
			new Connector(-27273042329647L, -27273042329609L, -27273042329656L),
			new Connector(-27273042329646L, -27273042329611L, -27273042329655L),
			new Connector(-27273042329639L, -27273042329642L, 0L)
		}, new SessionSnapshot[3]
		{
			new SessionSnapshot(false, 27273042316901L, 0L, -27273042329613L, long.MaxValue, long.MaxValue, long.MaxValue, -27273042329635L, -27273042329642L),
			new SessionSnapshot(false, 27273042316902L, 0L, -27273042329612L, long.MaxValue, long.MaxValue, long.MaxValue, -27273042329638L, -27273042329609L),
			new SessionSnapshot(false, long.MaxValue, long.MaxValue, long.MaxValue, 27273042316903L, 0L, -27273042329625L, -27273042329610L, -27273042329642L)
		}, new PathSegmentData[3]
		{
			new PathSegmentData(new PathPointType2[7]
			{
				(PathPointType2)1,
				(PathPointType2)2,
				(PathPointType2)2,
				(PathPointType2)3,
				(PathPointType2)3,
				(PathPointType2)2,
				(PathPointType2)0
			}, new long[16]
			{
				-27273042329641L,
				-27273042329609L,
				-27273042329639L,
				-27273042329642L,
				-27273042329635L,
				-27273042329642L,
				-27273042329618L,
				-27273042329603L,
				-27273042329651L,
				-27273042329652L,
				-27273042329618L,
				-27273042329603L,
				-27273042329653L,
				-27273042329649L,
				-27273042329638L,
				-27273042329642L
			}, 0L, 0L, (Alignment7)1, false, false),
			new PathSegmentData(new PathPointType2[5]
			{
				(PathPointType2)1,
				(PathPointType2)3,
				(PathPointType2)2,
				(PathPointType2)3,
				(PathPointType2)0
			}, new long[12]
			{
				-27273042329618L,
				-27273042329611L,
				-27273042329618L,
				-27273042329603L,
				-27273042329655L,
				-27273042329655L,
				-27273042329615L,
				-27273042329609L,
				-27273042329618L,
				-27273042329603L,
				-27273042329657L,
				-5400000L
			}, 0L, 0L, (Alignment7)5, false, false),
			new PathSegmentData(new PathPointType2[11]
			{
				(PathPointType2)1,
				(PathPointType2)3,
				(PathPointType2)2,
				(PathPointType2)2,
				(PathPointType2)2,
				(PathPointType2)2,
				(PathPointType2)3,
				(PathPointType2)2,
				(PathPointType2)3,
				(PathPointType2)2,
				(PathPointType2)3
			}, new long[30]
			{
				-27273042329646L,
				-27273042329645L,
				-27273042329618L,
				-27273042329603L,
				-27273042329653L,
				-27273042329649L,
				-27273042329638L,
				-27273042329642L,
				-27273042329641L,
				-27273042329609L,
				-27273042329639L,
				-27273042329642L,
				-27273042329635L,
				-27273042329642L,
				-27273042329618L,
				-27273042329603L,
				-27273042329651L,
				-27273042329643L,
				-27273042329618L,
				-27273042329611L,
				-27273042329618L,
				-27273042329603L,
				-27273042329655L,
				-27273042329655L,
				-27273042329615L,
				-27273042329609L,
				-27273042329618L,
				-27273042329603L,
				-27273042329657L,
				-5400000L
			}, 0L, 0L, (Alignment7)0, true, false)
		}, new ConnectionSite(-27273042329608L, -27273042329609L), new ConnectionSite(-27273042329610L, -27273042329611L));
		geometry.SetPresetKind(GeometryKind.Custom);
		// The saved state is restored on both exits below, so the antialias mode set next does not
		// remain on the canvas after this shape.
		GraphicsState state = GraphicsCanvas.lpx();
		GraphicsCanvas.lpn(SmoothingMode.AntiAlias, true);
		// The pen comes from the line settings and is shared by every path stroked in the loop.
		OutlinePen pen = BrushTransforms.CreatePen(ShapeSettings.bfmk());
		// Paths are built for a box at the current drawing position, sized by the width and height
		// from the shape settings.
		RectangleF rectangleF = new RectangleF(currentX, currentY, ShapeSettings.bfmi().Width, ShapeSettings.bfmi().Height);
		GraphicsPath[] paths = geometry.BuildPaths(rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
		int pathCount = paths.Length;
		// With no paths, nothing is drawn and the content step is skipped as well, but the canvas
		// state is still restored.
		if (pathCount == 0)
		{
			GraphicsCanvas.lpn(state);
			return;
		}
		// The loop starts at pathCount - 2, so the last path is neither filled nor stroked here.
		// It runs downward, so path 0 is painted last and sits on top: with three paths it paints
		// index 1 then 0, and with a single path the body never runs.
		for (int index = pathCount - 2; index >= 0; index--)
		{
			// Filling is skipped when the fill settings return true from xgr; otherwise a brush is
			// built for this path.
			if (!ShapeSettings.bfmj().xgr())
			{
				Brush brush = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.bfmj(), paths[index]);
				// Every path except path 0 has its brush colours passed through DarkerColorScheme,
				// so only the top path keeps the plain fill.
				if (index != 0)
				{
					BrushTransforms.TransformColors(brush, new DarkerColorScheme());
				}
				GraphicsCanvas.lpn(brush, paths[index]);
				// A brush is created for each path, so it is disposed right after its fill.
				brush.Dispose();
			}
			// Stroking is skipped when the line settings return true from bcjx, whether or not the
			// path was filled.
			if (!ShapeSettings.bfmk().bcjx())
			{
				GraphicsCanvas.lpn(pen, paths[index]);
			}
		}
		// Content is drawn after the paths but before the state is restored, so it still uses the
		// antialias mode.
		base.DrawContent();
		GraphicsCanvas.lpn(state);
	}

	/// <summary>
	/// Returns five points scaled from the smaller side of bounds: points 0 and 2 lie on the top
	/// edge, points 1 and 4 lie dropDepth below it and rightWidth apart, and point 3 lies on the
	/// bottom edge.
	/// </summary>
	internal static PointF[] ComputeBubblePoints(RectangleF bounds, CopyableItem item)
	{
		float height = bounds.Height;
		float size = System.Math.Min(bounds.Width, height);
		float leftWidth = size * 0.25f;
		float rightWidth = size * 0.5f;
		float dropDepth = size * 0.25f;
		// Ratios from the item replace the defaults only when it holds more than two entries; each
		// is read with argg and cast to float.
		if (item != null)
		{
			if (item.GetOrCreateItems().Count > 2)
			{
				leftWidth = size * (float)item.GetOrCreateItems()[0].argg();
				rightWidth = size * (float)item.GetOrCreateItems()[1].argg();
				dropDepth = size * (float)item.GetOrCreateItems()[2].argg();
			}
		}
		// gap is half the difference between the two widths, and offset is half of the width left
		// after leftWidth and gap; both feed the x of points 1 and 3.
		float gap = (rightWidth - leftWidth) / 2f;
		float offset = (bounds.Width - leftWidth - gap) / 2f;
		PointF[] points = new PointF[5];
		// Example with bounds 0, 0, 200, 100 and default ratios: size 100 gives leftWidth 25,
		// rightWidth 50, dropDepth 25, gap 12.5 and offset 81.25. Point 0 is (175, 0), point 1
		// about (147.42, 25), point 2 (12.5, 0), point 3 (93.75, 100) and point 4 about (197.42,
		// 25).
		points[0] = new PointF(bounds.X + bounds.Width - rightWidth / 2f, bounds.Y);
		// The root term is 1 - (dropDepth/height)². A zero height, or an item ratio that makes
		// dropDepth exceed the height, therefore gives NaN for this x.
		points[1] = new PointF(bounds.X + bounds.Width - rightWidth - offset + offset * (float)System.Math.Sqrt(1f - dropDepth * dropDepth / (height * height)), bounds.Y + dropDepth);
		points[2] = new PointF(bounds.X + leftWidth / 2f, bounds.Y);
		points[3] = new PointF(bounds.X + (bounds.Width - gap) / 2f, bounds.Y + bounds.Height);
		// Point 4 takes point 1's depth and shifts it right by rightWidth, so a NaN in point 1
		// carries into point 4 as well.
		points[4] = new PointF(points[1].X + rightWidth, points[1].Y);
		return points;
	}
}
