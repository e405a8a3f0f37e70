using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class BackdropRenderer : ShapeBase3
{
	internal override void Draw()
	{
		long num = 0L;
		long num2 = 0L;
		long num3 = 0L;
		if (ShapeSettings.GetAdjustments() != null)
		{
			if (ShapeSettings.GetAdjustments().Values.Count > 2)
			{
				num = System.Convert.ToInt64(ShapeSettings.GetAdjustments().Values[0]);
				num2 = System.Convert.ToInt64(ShapeSettings.GetAdjustments().Values[1]);
				num3 = System.Convert.ToInt64(ShapeSettings.GetAdjustments().Values[2]);
			}
			else
			{
				num = 25000L;
				num2 = 50000L;
				num3 = 25000L;
			}
		}
		else
		{
			num = 25000L;
			num2 = 50000L;
			num3 = 25000L;
		}
		ShapeGeometry geometry = new ShapeGeometry(new ConstantEntry[]
		{
			new ConstantEntry(StringPool.Lookup(-187703640), num),
			new ConstantEntry(StringPool.Lookup(-187703674), num2),
			new ConstantEntry(StringPool.Lookup(-188087390), num3)
		}, new Instruction[]
		{
			new Instruction(StringPool.Lookup(-188070828), ElementKind.MultiplyDivide, 50000L, -27273042329602L, -27273042329604L, false),
			new Instruction(StringPool.Lookup(-188070822), ElementKind.Pin, 0L, 27273042316902L, -27273042329612L, false),
			new Instruction(StringPool.Lookup(-188058047), ElementKind.Pin, 0L, 27273042316901L, 100000L, false),
			new Instruction(StringPool.Lookup(-187821328), ElementKind.MultiplyDivide, -27273042329604L, -27273042329614L, 100000L, false),
			new Instruction(StringPool.Lookup(-188070867), ElementKind.MultiplyDivide, -27273042329604L, -27273042329613L, 100000L, false),
			new Instruction(StringPool.Lookup(-188069750), ElementKind.AddDivide, -27273042329615L, -27273042329616L, 4L, false),
			new Instruction(StringPool.Lookup(-187996405), ElementKind.AddSubtract, -27273042329653L, 0L, -27273042329617L, false),
			new Instruction(StringPool.Lookup(-188069056), ElementKind.MultiplyDivide, -27273042329618L, 2L, 1L, false),
			new Instruction(StringPool.Lookup(-188069045), ElementKind.MultiplyDivide, -27273042329619L, -27273042329619L, 1L, false),
			new Instruction(StringPool.Lookup(-188069060), ElementKind.MultiplyDivide, -27273042329615L, -27273042329615L, 1L, false),
			new Instruction(StringPool.Lookup(-188069113), ElementKind.AddSubtract, -27273042329620L, 0L, -27273042329621L, false),
			new Instruction(StringPool.Lookup(-188069111), ElementKind.SquareRoot, -27273042329622L, 0L, 0L, false),
			new Instruction(StringPool.Lookup(-188067974), ElementKind.MultiplyDivide, -27273042329623L, -27273042329603L, -27273042329619L, false),
			new Instruction(StringPool.Lookup(-188070860), ElementKind.MultiplyDivide, 100000L, -27273042329624L, -27273042329604L, false),
			new Instruction(StringPool.Lookup(-188070854), ElementKind.Pin, 0L, 27273042316903L, -27273042329625L, false),
			new Instruction(StringPool.Lookup(-188070899), ElementKind.MultiplyDivide, -27273042329604L, 27273042316903L, 100000L, false),
			new Instruction(StringPool.Lookup(-188071362), ElementKind.AddSubtract, -27273042329618L, -27273042329615L, 0L, false),
			new Instruction(StringPool.Lookup(-188069731), ElementKind.MultiplyDivide, -27273042329603L, -27273042329603L, 1L, false),
			new Instruction(StringPool.Lookup(-188069020), ElementKind.MultiplyDivide, -27273042329627L, -27273042329627L, 1L, false),
			new Instruction(StringPool.Lookup(-188069009), ElementKind.AddSubtract, -27273042329629L, 0L, -27273042329630L, false),
			new Instruction(StringPool.Lookup(-188069002), ElementKind.SquareRoot, -27273042329631L, 0L, 0L, false),
			new Instruction(StringPool.Lookup(-187918119), ElementKind.MultiplyDivide, -27273042329632L, -27273042329618L, -27273042329603L, false),
			new Instruction(StringPool.Lookup(-188070797), ElementKind.AddSubtract, -27273042329618L, -27273042329633L, 0L, false),
			new Instruction(StringPool.Lookup(-188070892), ElementKind.AddSubtract, -27273042329628L, -27273042329633L, 0L, false),
			new Instruction(StringPool.Lookup(-188068999), ElementKind.AddSubtract, -27273042329616L, 0L, -27273042329615L, false),
			new Instruction(StringPool.Lookup(-188070881), ElementKind.MultiplyDivide, -27273042329636L, 1L, 2L, false),
			new Instruction(StringPool.Lookup(-188071423), ElementKind.AddSubtract, -27273042329634L, 0L, -27273042329637L, false),
			new Instruction(StringPool.Lookup(-188070682), ElementKind.AddSubtract, -27273042329635L, -27273042329637L, 0L, false),
			new Instruction(StringPool.Lookup(-188070679), ElementKind.MultiplyDivide, -27273042329616L, 1L, 2L, false),
			new Instruction(StringPool.Lookup(-188070669), ElementKind.AddSubtract, -27273042329610L, 0L, -27273042329640L, false),
			new Instruction(StringPool.Lookup(-187829932), ElementKind.AddSubtract, -27273042329611L, 0L, -27273042329627L, false),
			new Instruction(StringPool.Lookup(-187996183), ElementKind.ArcTan2, -27273042329627L, -27273042329633L, 0L, false),
			new Instruction(StringPool.Lookup(-188070662), ElementKind.AddSubtract, 0L, 0L, -27273042329643L, false),
			new Instruction(StringPool.Lookup(-188070711), ElementKind.AddSubtract, -27273042329611L, 0L, -27273042329624L, false),
			new Instruction(StringPool.Lookup(-188070704), ElementKind.AddDivide, -27273042329618L, -27273042329628L, 2L, false),
			new Instruction(StringPool.Lookup(-188068892), ElementKind.MultiplyDivide, -27273042329615L, 1L, 2L, false),
			new Instruction(StringPool.Lookup(-188070693), ElementKind.ArcTan2, -27273042329624L, -27273042329647L, 0L, false),
			new Instruction(StringPool.Lookup(-187996187), ElementKind.AddSubtract, -27273042329654L, -27273042329643L, 0L, false),
			new Instruction(StringPool.Lookup(-188070737), ElementKind.AddSubtract, -27273042329654L, 0L, -27273042329648L, false),
			new Instruction(StringPool.Lookup(-188071702), ElementKind.AddSubtract, -27273042329648L, 0L, -27273042329655L, false),
			new Instruction(StringPool.Lookup(-188070734), ElementKind.AddSubtract, -27273042329655L, -27273042329648L, 0L, false),
			new Instruction(StringPool.Lookup(-188068063), ElementKind.MultiplyDivide, -27273042329602L, 1L, 2L, true),
			new Instruction(StringPool.Lookup(-188068221), ElementKind.MultiplyDivide, -27273042329601L, 3L, 4L, true),
			new Instruction(StringPool.Lookup(-188068089), ElementKind.MultiplyDivide, -27273042329601L, 1L, 4L, true),
			new Instruction(StringPool.Lookup(-188068035), ElementKind.MultiplyDivide, -27273042329601L, 1L, 2L, true)
		}, new Connector[]
		{
			new Connector(-27273042329646L, -27273042329609L, -27273042329654L),
			new Connector(-27273042329647L, -27273042329611L, -27273042329655L),
			new Connector(-27273042329638L, -27273042329642L, -27273042329655L),
			new Connector(-27273042329641L, -27273042329611L, -27273042329655L),
			new Connector(-27273042329639L, -27273042329642L, 0L)
		}, new SessionSnapshot[]
		{
			new SessionSnapshot(false, 27273042316901L, 0L, 27273042316902L, 9223372036854775807L, 9223372036854775807L, 9223372036854775807L, -27273042329635L, -27273042329642L),
			new SessionSnapshot(false, 27273042316902L, 0L, -27273042329612L, 9223372036854775807L, 9223372036854775807L, 9223372036854775807L, -27273042329638L, -27273042329611L),
			new SessionSnapshot(false, 9223372036854775807L, 9223372036854775807L, 9223372036854775807L, 27273042316903L, 0L, -27273042329625L, -27273042329610L, -27273042329642L)
		}, new PathSegmentData[]
		{
			new PathSegmentData(new PathPointType2[]
			{
				PathPointType2.MoveTo,
				PathPointType2.LineTo,
				PathPointType2.LineTo,
				PathPointType2.ArcTo,
				PathPointType2.LineTo,
				PathPointType2.ArcTo,
				PathPointType2.LineTo,
				PathPointType2.Close
			}, new long[]
			{
				-27273042329641L,
				-27273042329611L,
				-27273042329638L,
				-27273042329642L,
				-27273042329634L,
				-27273042329642L,
				-27273042329618L,
				-27273042329603L,
				-27273042329649L,
				-27273042329644L,
				-27273042329628L,
				-27273042329609L,
				-27273042329618L,
				-27273042329603L,
				-27273042329654L,
				-27273042329643L,
				-27273042329639L,
				-27273042329642L
			}, 0L, 0L, Alignment7.Normal, false, false),
			new PathSegmentData(new PathPointType2[]
			{
				PathPointType2.MoveTo,
				PathPointType2.ArcTo,
				PathPointType2.LineTo,
				PathPointType2.ArcTo,
				PathPointType2.Close
			}, new long[]
			{
				-27273042329646L,
				-27273042329645L,
				-27273042329618L,
				-27273042329603L,
				-27273042329650L,
				-27273042329651L,
				-27273042329608L,
				-27273042329611L,
				-27273042329618L,
				-27273042329603L,
				-27273042329656L,
				-27273042329652L
			}, 0L, 0L, Alignment7.DarkenLess, false, false),
			new PathSegmentData(new PathPointType2[]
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
			}, new long[]
			{
				-27273042329646L,
				-27273042329645L,
				-27273042329618L,
				-27273042329603L,
				-27273042329650L,
				-27273042329651L,
				-27273042329608L,
				-27273042329611L,
				-27273042329618L,
				-27273042329603L,
				-27273042329656L,
				-27273042329655L,
				-27273042329628L,
				-27273042329609L,
				-27273042329618L,
				-27273042329603L,
				-27273042329654L,
				-27273042329643L,
				-27273042329639L,
				-27273042329642L,
				-27273042329641L,
				-27273042329611L,
				-27273042329638L,
				-27273042329642L,
				-27273042329634L,
				-27273042329642L,
				-27273042329618L,
				-27273042329603L,
				-27273042329649L,
				-27273042329644L
			}, 0L, 0L, Alignment7.None, true, false)
		}, new ConnectionSite(-27273042329608L, -27273042329609L), new ConnectionSite(-27273042329610L, -27273042329611L));
		geometry.SetPresetKind(GeometryKind.Custom);
		RectangleF r = new RectangleF(currentX, currentY, ShapeSettings.GetBounds().Width, ShapeSettings.GetBounds().Height);
		GraphicsState graphicsState = GraphicsCanvas.Save();
		GraphicsCanvas.SetSmoothing(SmoothingMode.AntiAlias, true);
		OutlinePen pen = BrushTransforms.CreatePen(ShapeSettings.GetLine());
		GraphicsPath[] array = geometry.BuildPaths(r.X, r.Y, r.Width, r.Height);
		int num4 = array.Length;
		if (num4 == 0)
		{
			return;
		}
		for (int i = num4 - 2; i >= 0; i--)
		{
			if (!ShapeSettings.GetFill().IsEmpty())
			{
				Brush brush = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.GetFill(), array[i]);
				if (i != 0)
				{
					BrushTransforms.TransformColors(brush, new DarkerColorScheme());
				}
				GraphicsCanvas.FillPath(brush, array[i]);
			}
			if (!ShapeSettings.GetLine().IsNone())
			{
				GraphicsCanvas.DrawPath(pen, array[i]);
			}
		}
		base.DrawContent();
		GraphicsCanvas.Restore(graphicsState);
	}
	internal static PointF[] ComputeCalloutPoints(RectangleF bounds, CopyableItem adjustments)
	{
		float num = bounds.X;
		float num2 = bounds.X + bounds.Width;
		float num3 = bounds.Y;
		float num4 = bounds.Y + bounds.Height;
		float width = bounds.Width;
		float height = bounds.Height;
		float num7 = Math.Min(width, height);
		float num8 = num7 * 0.25f;
		float num9 = num7 * 0.5f;
		float num10 = num7 * 0.25f;
		if (adjustments != null && adjustments.GetOrCreateItems().Count > 2)
		{
			num8 = num7 * (float)adjustments.GetOrCreateItems()[0].GetFraction();
			num9 = num7 * (float)adjustments.GetOrCreateItems()[1].GetFraction();
			num10 = num7 * (float)adjustments.GetOrCreateItems()[2].GetFraction();
		}
		float num11 = (num9 - num8) / 2f;
		float num12 = (width - num8 - num11) / 2f;
		PointF[] array = new PointF[5];
		array[0] = new PointF(num + (width - num11) / 2f / 2f, num3);
		array[1] = new PointF(num + num9 / 2f, num4);
		array[2] = new PointF(num2 - num9 - num12 + num12 * (float)Math.Sqrt((double)(1f - num10 * num10 / (height * height))), num4 - num10);
		array[3] = new PointF(num2 - num9 / 2f, num4);
		array[4] = new PointF(array[1].X + num9, array[2].Y);
		return array;
	}
}
