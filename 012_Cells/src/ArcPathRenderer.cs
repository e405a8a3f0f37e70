/*
 * Draws a custom shape from three adjustment values and offers a static helper that places five
 * points inside a rectangle. Draw takes the values from the settings, or uses defaults, and gives
 * them to a ShapeGeometry together with a fixed table of instructions, connectors and three path
 * descriptions. It builds GraphicsPaths sized to the current position and the settings' size, then
 * fills and strokes them from last to first and draws the base content. All of this happens
 * between saving and restoring the canvas state. ComputeBubblePoints uses the same 1:2:1 default
 * proportions but reads its fractions from an item's list instead.
 */
using System;

internal sealed class ArcPathRenderer : ShapeBase3 {
  internal override void Draw() {
    int count;
		long codeMargin = 0L;
		long dataMargin = 0L;
		long horizBearersMargin = 0L;
		// Adjustment values come from the settings when the list holds all three; with no
		// settings, or a shorter list, the defaults 25000, 50000 and 25000 apply.
		if (ShapeSettings.bfno() != null)
		{
			// The list must hold at least three entries; only indexes 0 to 2 are read, and any
			// further entries are ignored. Convert.ToInt64 throws if an entry cannot be converted,
			// which ends the draw before anything is painted.
			if (ShapeSettings.bfno().avsr.Count > 2)
			{
				codeMargin = Convert.ToInt64(ShapeSettings.bfno().avsr[0]);
				dataMargin = Convert.ToInt64(ShapeSettings.bfno().avsr[1]);
				horizBearersMargin = Convert.ToInt64(ShapeSettings.bfno().avsr[2]);
			}
			else
			{
				codeMargin = 25000L;
				dataMargin = 50000L;
				horizBearersMargin = 25000L;
			}
		}
		else
		{
			codeMargin = 25000L;
			dataMargin = 50000L;
			horizBearersMargin = 25000L;
		}
		// The geometry is rebuilt on every Draw call from, in order, the three named constants,
		// the instruction list, five connectors, three snapshots, three path descriptions and two
		// connection sites. The literal operands are passed through unchanged, so only
		// ShapeGeometry gives them meaning. Each path's coordinate array holds two values per
		// MoveTo or LineTo, four per ArcTo and none for Close: 2+2+2+4+4+2 = 16 for the first
		// path, 2+4+2+4 = 12 for the second and 30 for the third. Changing a command list means
		// changing its array to match.
		ShapeGeometry shapeGeometry = new ShapeGeometry(new ConstantEntry[3]
		{
			new ConstantEntry(StringPool.Lookup(-187703640), codeMargin), 
			new ConstantEntry(StringPool.Lookup(-187703674), dataMargin), 
			new ConstantEntry(StringPool.Lookup(-188087390), horizBearersMargin)
		}, new Instruction[]
		{
			new Instruction(StringPool.Lookup(-188070828), ElementKind.MultiplyDivide, 50000L, -27273042329603L, -27273042329604L, false), 
			new Instruction(StringPool.Lookup(-188070822), ElementKind.Pin, 0L, 27273042316902L, -27273042329612L, false), 
			new Instruction(StringPool.Lookup(-188058047), ElementKind.Pin, 0L, 27273042316901L, -27273042329613L, false), 
			new Instruction(StringPool.Lookup(-187821328), ElementKind.MultiplyDivide, -27273042329604L, -27273042329614L, 100000L, false), 
			new Instruction(StringPool.Lookup(-188070867), ElementKind.MultiplyDivide, -27273042329604L, -27273042329613L, 100000L, false), 
			new Instruction(StringPool.Lookup(-188069750), ElementKind.AddDivide, -27273042329615L, -27273042329616L, 4L, false), 
			new Instruction(StringPool.Lookup(-187996398), ElementKind.AddSubtract, -27273042329652L, 0L, -27273042329617L, false), 
			new Instruction(StringPool.Lookup(-188069056), ElementKind.MultiplyDivide, -27273042329618L, 2L, 1L, false), 
			new Instruction(StringPool.Lookup(-188069045), ElementKind.MultiplyDivide, -27273042329619L, -27273042329619L, 1L, false), 
			new Instruction(StringPool.Lookup(-188069060), ElementKind.MultiplyDivide, -27273042329615L, -27273042329615L, 1L, false), 
			new Instruction(StringPool.Lookup(-188069113), ElementKind.AddSubtract, -27273042329620L, 0L, -27273042329621L, false), 
			new Instruction(StringPool.Lookup(-188069111), ElementKind.Sqrt, -27273042329622L, 0L, 0L, false), 
			new Instruction(StringPool.Lookup(-188012126), ElementKind.MultiplyDivide, -27273042329623L, -27273042329602L, -27273042329619L, false), 
			new Instruction(StringPool.Lookup(-188070860), ElementKind.MultiplyDivide, 100000L, -27273042329624L, -27273042329604L, false), 
			new Instruction(StringPool.Lookup(-188070854), ElementKind.Pin, 0L, 27273042316903L, -27273042329625L, false), 
			new Instruction(StringPool.Lookup(-188070899), ElementKind.MultiplyDivide, -27273042329604L, -27273042329626L, 100000L, false), 
			new Instruction(StringPool.Lookup(-188070808), ElementKind.AddSubtract, -27273042329618L, -27273042329615L, 0L, false), 
			new Instruction(StringPool.Lookup(-188069731), ElementKind.MultiplyDivide, -27273042329602L, -27273042329602L, 1L, false), 
			new Instruction(StringPool.Lookup(-188069020), ElementKind.MultiplyDivide, -27273042329627L, -27273042329627L, 1L, false), 
			new Instruction(StringPool.Lookup(-188069009), ElementKind.AddSubtract, -27273042329629L, 0L, -27273042329630L, false), 
			new Instruction(StringPool.Lookup(-188069002), ElementKind.Sqrt, -27273042329631L, 0L, 0L, false), 
			new Instruction(StringPool.Lookup(-187959929), ElementKind.MultiplyDivide, -27273042329632L, -27273042329618L, -27273042329602L, false), 
			new Instruction(StringPool.Lookup(-188070835), ElementKind.AddSubtract, -27273042329618L, -27273042329633L, 0L, false), 
			new Instruction(StringPool.Lookup(-188070783), ElementKind.AddSubtract, -27273042329628L, -27273042329633L, 0L, false), 
			new Instruction(StringPool.Lookup(-188068999), ElementKind.AddSubtract, -27273042329616L, 0L, -27273042329615L, false), 
			new Instruction(StringPool.Lookup(-188070881), ElementKind.MultiplyDivide, -27273042329636L, 1L, 2L, false), 
			new Instruction(StringPool.Lookup(-188070790), ElementKind.AddSubtract, -27273042329634L, 0L, -27273042329637L, false), 
			new Instruction(StringPool.Lookup(-188070776), ElementKind.AddSubtract, -27273042329635L, -27273042329637L, 0L, false), 
			new Instruction(StringPool.Lookup(-188070679), ElementKind.MultiplyDivide, -27273042329616L, 1L, 2L, false), 
			new Instruction(StringPool.Lookup(-188070765), ElementKind.AddSubtract, -27273042329611L, 0L, -27273042329640L, false), 
			new Instruction(StringPool.Lookup(-187829939), ElementKind.AddSubtract, -27273042329608L, -27273042329627L, 0L, false), 
			new Instruction(StringPool.Lookup(-187996183), ElementKind.ArcTan, -27273042329627L, -27273042329633L, 0L, false), 
			new Instruction(StringPool.Lookup(-188070662), ElementKind.AddSubtract, 0L, 0L, -27273042329643L, false), 
			new Instruction(StringPool.Lookup(-188070704), ElementKind.AddSubtract, -27273042329608L, -27273042329624L, 0L, false), 
			new Instruction(StringPool.Lookup(-188070711), ElementKind.AddDivide, -27273042329618L, -27273042329628L, 2L, false), 
			new Instruction(StringPool.Lookup(-188068892), ElementKind.MultiplyDivide, -27273042329615L, 1L, 2L, false), 
			new Instruction(StringPool.Lookup(-188070693), ElementKind.ArcTan, -27273042329624L, -27273042329647L, 0L, false), 
			new Instruction(StringPool.Lookup(-188071702), ElementKind.AddSubtract, -27273042329648L, 0L, -27273042329643L, false), 
			new Instruction(StringPool.Lookup(-188070734), ElementKind.AddSubtract, -27273042329643L, -27273042329648L, 0L, false), 
			new Instruction(StringPool.Lookup(-188070758), ElementKind.AddSubtract, 0L, 0L, -27273042329648L, false), 
			new Instruction(StringPool.Lookup(-188068053), ElementKind.MultiplyDivide, -27273042329603L, 1L, 2L, true), 
			new Instruction(StringPool.Lookup(-188068035), ElementKind.MultiplyDivide, -27273042329601L, 1L, 2L, true), 
			new Instruction(StringPool.Lookup(-188070039), ElementKind.MultiplyDivide, -27273042329601L, 1L, 3L, true), 
			new Instruction(StringPool.Lookup(-188068089), ElementKind.MultiplyDivide, -27273042329601L, 1L, 4L, true), 
			new Instruction(StringPool.Lookup(-188068221), ElementKind.MultiplyDivide, -27273042329601L, 3L, 4L, true)
		}, new Connector[5]
		{
			new Connector(-27273042329608L, -27273042329647L, -27273042329653L),
			new Connector(-27273042329642L, -27273042329638L, -27273042329653L),
			new Connector(-27273042329608L, -27273042329641L, -27273042329654L),
			new Connector(-27273042329642L, -27273042329639L, -27273042329655L),
			new Connector(-27273042329610L, -27273042329646L, 0L)
		}, new SessionSnapshot[3]
		{
			new SessionSnapshot(false, long.MaxValue, long.MaxValue, long.MaxValue, 27273042316901L, 0L, -27273042329613L, -27273042329642L, -27273042329634L),
			new SessionSnapshot(false, long.MaxValue, long.MaxValue, long.MaxValue, 27273042316902L, 0L, -27273042329612L, -27273042329610L, -27273042329638L),
			new SessionSnapshot(false, 27273042316903L, 0L, -27273042329625L, long.MaxValue, long.MaxValue, long.MaxValue, -27273042329642L, -27273042329611L)
		}, new PathSegmentData[3]
		{
			new PathSegmentData(new PathPointType2[7]
			{
				PathPointType2.MoveTo,
				PathPointType2.LineTo,
				PathPointType2.LineTo,
				PathPointType2.ArcTo,
				PathPointType2.ArcTo,
				PathPointType2.LineTo,
				PathPointType2.Close
			}, new long[16]
			{
				-27273042329608L,
				-27273042329641L,
				-27273042329642L,
				-27273042329638L,
				-27273042329642L,
				-27273042329634L,
				-27273042329602L,
				-27273042329618L,
				-27273042329643L,
				-27273042329649L,
				-27273042329602L,
				-27273042329618L,
				-27273042329651L,
				-27273042329650L,
				-27273042329642L,
				-27273042329639L
			}, 0L, 0L, Alignment7.Normal, false, false),
			new PathSegmentData(new PathPointType2[5]
			{
				PathPointType2.MoveTo,
				PathPointType2.ArcTo,
				PathPointType2.LineTo,
				PathPointType2.ArcTo,
				PathPointType2.Close
			}, new long[12]
			{
				-27273042329610L,
				-27273042329628L,
				-27273042329602L,
				-27273042329618L,
				0L,
				-5400000L,
				-27273042329608L,
				-27273042329609L,
				-27273042329602L,
				-27273042329618L,
				-27273042329656L,
				-27273042329655L
			}, 0L, 0L, Alignment7.DarkenLess, false, false),
			new PathSegmentData(new PathPointType2[11]
			{
				PathPointType2.MoveTo,
				PathPointType2.ArcTo,
				PathPointType2.LineTo,
				PathPointType2.ArcTo,
				PathPointType2.LineTo,
				PathPointType2.ArcTo,
				PathPointType2.LineTo,
				PathPointType2.LineTo,
				PathPointType2.LineTo,
				PathPointType2.LineTo,
				PathPointType2.ArcTo
			}, new long[30]
			{
				-27273042329610L,
				-27273042329628L,
				-27273042329602L,
				-27273042329618L,
				0L,
				-5400000L,
				-27273042329608L,
				-27273042329609L,
				-27273042329602L,
				-27273042329618L,
				-27273042329656L,
				-27273042329655L,
				-27273042329610L,
				-27273042329628L,
				-27273042329602L,
				-27273042329618L,
				0L,
				-27273042329643L,
				-27273042329642L,
				-27273042329639L,
				-27273042329608L,
				-27273042329641L,
				-27273042329642L,
				-27273042329638L,
				-27273042329642L,
				-27273042329634L,
				-27273042329602L,
				-27273042329618L,
				-27273042329643L,
				-27273042329649L
			}, 0L, 0L, Alignment7.None, true, false)
		}, new ConnectionSite(-27273042329608L, -27273042329609L), new ConnectionSite(-27273042329610L, -27273042329611L));
		shapeGeometry.SetPresetKind(GeometryKind.Custom);
		// The drawing rectangle takes its origin from the renderer's current position and only its
		// width and height from bfmi(); the X and Y of the bfmi() rectangle are not used.
		float x = this.currentX;
		float y = this.currentY;
		System.Drawing.RectangleF shapeBounds = this.ShapeSettings.bfmi();
		float width = shapeBounds.Width;
		shapeBounds = this.ShapeSettings.bfmi();
		float height = shapeBounds.Height;
		System.Drawing.RectangleF rectangleF = new System.Drawing.RectangleF(x, y, width, height);
		// The state is saved before anti-aliasing is switched on. Both the early return and the
		// normal end hand it back to lpn, so the canvas settings are put back either way.
		System.Drawing.Drawing2D.GraphicsState graphicsState = this.GraphicsCanvas.lpx();
		this.GraphicsCanvas.lpn(System.Drawing.Drawing2D.SmoothingMode.AntiAlias, true);
		// One pen, made from bfmk(), serves every stroke in the loop below.
		OutlinePen pen = BrushTransforms.CreatePen(this.ShapeSettings.bfmk());
		System.Drawing.Drawing2D.GraphicsPath[] array = shapeGeometry.BuildPaths(rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
		int pathCount = array.Length;
		// If no paths are built there is nothing to draw. The method returns early, which also
		// skips the text content, after restoring the saved state.
		if (pathCount == 0)
		{
			this.GraphicsCanvas.lpn(graphicsState);
			return;
		}
		// Painting runs from index pathCount - 2 down to 0, so lower indexes land on top and the
		// last built path is neither filled nor stroked here. With three paths, count takes 1 and
		// then 0. With a single path it starts at -1, nothing is painted, and only the base
		// content is drawn.
		for (count = pathCount - 2; count >= 0; count--)
		{
			// Filling is skipped when bfmj().xgr() is true; otherwise a new brush is made from
			// bfmj() for this path and disposed right after the fill.
			if (!this.ShapeSettings.bfmj().xgr())
			{
				System.Drawing.Brush brush = BrushTransforms.CreateDefaultPathBrush(this.ShapeSettings.bfmj(), array[count]);
				// Every path except index 0 has its brush passed through TransformColors with a
				// new gxw before filling; index 0 keeps the brush as created.
				if (count != 0)
				{
					BrushTransforms.TransformColors(brush, new gxw());
				}
				this.GraphicsCanvas.lpn(brush, array[count]);
				brush.Dispose();
			}
			// Stroking is decided apart from filling, by bfmk().bcjx(), so a path can be filled
			// only, stroked only, both or neither.
			if (!this.ShapeSettings.bfmk().bcjx())
			{
				this.GraphicsCanvas.lpn(pen, array[count]);
			}
		}
		// Content is drawn after all the paths, so it sits over them, and it still uses
		// anti-aliasing because the state is restored only on the next line.
		base.DrawContent();
		this.GraphicsCanvas.lpn(graphicsState);
	}

	/// <summary>
	/// Returns five points derived from bounds and three lengths scaled by the rectangle's shorter
	/// side; it uses no instance state.
	/// </summary>
	internal static System.Drawing.PointF[] ComputeBubblePoints(System.Drawing.RectangleF bounds, CopyableItem item)
	{
		float x = bounds.X;
		float y = bounds.Y;
		float right = bounds.X + bounds.Width;
		float bottom = bounds.Y + bounds.Height;
		float width = bounds.Width;
		float height = bounds.Height;
		// Lengths scale with the shorter side. Without an item, or with fewer than three entries,
		// the fractions are 0.25, 0.5 and 0.25, the same 1:2:1 proportions as the defaults in
		// Draw.
		float minSide = Math.Min(width, height);
		float firstAdjust = minSide * 0.25f;
		float secondAdjust = minSide * 0.5f;
		float thirdAdjust = minSide * 0.25f;
		if (item != null)
		{
			if (item.GetOrCreateItems().Count > 2)
			{
				firstAdjust = minSide * (float)item.GetOrCreateItems()[0].argg();
				secondAdjust = minSide * (float)item.GetOrCreateItems()[1].argg();
				thirdAdjust = minSide * (float)item.GetOrCreateItems()[2].argg();
			}
		}
		// Example with bounds (0, 0, 200, 100): minSide is 100 and the lengths are 25, 50 and 25.
		// halfGap = (50 - 25) / 2 = 12.5 and offset = (100 - 25 - 12.5) / 2 = 31.25. The points
		// come out as (0, 12.5), about (25, 49.76), (0, 75), about (25, 99.76) and (200, 43.75).
		float halfGap = (secondAdjust - firstAdjust) / 2f;
		float offset = (height - firstAdjust - halfGap) / 2f;
		System.Drawing.PointF[] array = new System.Drawing.PointF[5];
		array[0] = new System.Drawing.PointF(x, y + firstAdjust / 2f);
		// The square root term is 1 - (thirdAdjust / width)². If a fraction above 1 makes
		// thirdAdjust exceed width, or width is 0, Math.Sqrt gives NaN and so does this Y value.
		array[1] = new System.Drawing.PointF(x + thirdAdjust, bottom - secondAdjust - offset + offset * (float)Math.Sqrt(1f - thirdAdjust * thirdAdjust / (width * width)));
		array[2] = new System.Drawing.PointF(x, bottom - secondAdjust / 2f);
		// This point sits directly below array[1], shifted down by secondAdjust, so its Y also
		// becomes NaN whenever array[1].Y does.
		array[3] = new System.Drawing.PointF(array[1].X, array[1].Y + secondAdjust);
		array[4] = new System.Drawing.PointF(right, y + (height - halfGap) / 2f);
		return array;
	}
}
