/*
 * Turns gradient parameters into shader objects. Build validates the two end points, colors, wrap
 * kind, transform and stop positions. It returns null for unusable input and a solid shader for a
 * single color or coinciding end points. Otherwise it returns a linear gradient whose stops pass
 * through SimplifyStops and then NormalizeStops. BuildWithStops wraps path gradient data in a path
 * shader after the same invertibility test. The stop helpers call no setters on the descriptor
 * they receive; they return either that descriptor or a new one built from it.
 */
using System;
using System.Collections.Generic;

internal static partial class GradientFactory
{
	public static TextureBrushFactory Build(Arc[] points, ArgbColor2[] colors, float[] positions, WrapKind wrapKind, GradientFactory.WrapOptionKind wrapOption, Matrix2D matrix, bool interpolate)
	{
		// Exactly two points are required. A null array or any other count gives null rather than
		// an exception.
		bool flag = points != null && points.Length == 2;
		if (!flag)
		{
			return null;
		}
		Arc delta = points[1] - points[0];
		bool flag2 = !delta.IsFinite();
		if (flag2)
		{
			return null;
		}
		// An empty color list, or a value not defined in WrapKind, also yields null.
		bool flag3 = colors == null || colors.Length == 0 || !Enum.IsDefined(typeof(WrapKind), wrapKind);
		if (flag3)
		{
			return null;
		}
		bool flag4 = colors.Length == 1;
		if (flag4)
		{
			return new SolidShader(colors[0]);
		}
		// Invertibility is checked only after the single-color case, so a single color becomes a
		// solid shader even under a singular matrix.
		bool flag5 = !GradientFactory.IsInvertible(matrix);
		if (flag5)
		{
			return null;
		}
		// positions may be null, which leaves the stops without explicit positions. If present, it
		// must match colors one to one.
		bool flag6 = positions != null && positions.Length != colors.Length;
		if (flag6)
		{
			throw new ArgumentException(ResourceCache.Lookup(596876332));
		}
		GradientDescriptor descriptor = new GradientDescriptor();
		descriptor.SetColors(colors);
		descriptor.SetPoints(points);
		descriptor.SetPositions(positions);
		descriptor.SetWrapKind(wrapKind);
		descriptor.SetWrapOption(wrapOption);
		GradientDescriptor source = descriptor;
		// End points closer than 3.0517578E-05 give no direction to interpolate along, so the
		// gradient collapses to one color chosen by CreateSolid.
		bool flag7 = FixedPoint.WithinTolerance(Arc.Distance(points[1], points[0]), 3.0517578E-05f);
		TextureBrushFactory result;
		if (flag7)
		{
			result = GradientFactory.CreateSolid(source);
		}
		else
		{
			result = new LinearGradientShader(GradientFactory.NormalizeStops(GradientFactory.SimplifyStops(source)), interpolate, matrix);
		}
		return result;
	}

	public static TextureBrushFactory Build(Arc[] points, ArgbColor2[] colors, float[] positions, WrapKind wrapKind)
	{
		// Defaults to no wrap option, no matrix (which counts as invertible) and interpolation on.
		return GradientFactory.Build(points, colors, positions, wrapKind, GradientFactory.WrapOptionKind.None, null, true);
	}

	public static TextureBrushFactory BuildWithStops(GraphicsPath2 path, Arc center, ArgbColor2[] surroundColors, ArgbColor2[] blendColors, float[] blendPositions, ArgbColor2 centerColor, Arc focusScale, WrapKind wrapX, WrapKind wrapY, Matrix2D matrix)
	{
		return (!GradientFactory.IsInvertible(matrix)) ? null : new PathGradientShader(new PathGradientData(path, center, surroundColors, blendColors, blendPositions, centerColor, focusScale, wrapX, wrapY), matrix);
	}

	/// <summary>
	/// A null matrix counts as invertible. A matrix whose TryInvert throws NotImplementedException
	/// counts as singular.
	/// </summary>
	private static bool IsInvertible(Matrix2D matrix)
	{
		bool flag = matrix != null;
		if (flag)
		{
			try
			{
				bool flag2 = !matrix.TryInvert(null);
				if (flag2)
				{
					return false;
				}
			}
			catch (NotImplementedException)
			{
				return false;
			}
		}
		return true;
	}

	private static TextureBrushFactory CreateSolid(GradientDescriptor descriptor)
	{
		// Repeat and Mirror use the average color over the gradient. Clamp and Decal use the last
		// color, and any other wrap kind yields null.
		switch (descriptor.GetWrapKind())
		{
		case WrapKind.Repeat:
		case WrapKind.Mirror:
		{
			ArgbColor2 average = GradientFactory.AverageColor(descriptor);
			return new SolidShader(average);
		}
		case WrapKind.Clamp:
		case WrapKind.Decal:
		{
			ArgbColor2 last = descriptor.GetColors()[descriptor.GetColors().Length - 1];
			return new SolidShader(last);
		}
		default:
			return null;
		}
	}

	/// <summary>
	/// Integrates the colors over 0..1 with the trapezoid rule; it is reached only with two or more
	/// colors, so n-1 is never zero. Without positions, each of the n-1 segments weighs 1/(n-1), so
	/// three colors get weights 0.25, 0.5 and 0.25. With positions, each segment weighs its width,
	/// and the gaps before the first stop and after the last stop take the end colors. For example,
	/// two colors at 0.2 and 0.8 give 0.3(A+B)+0.2A+0.2B, an even mix.
	/// </summary>
	private static ArgbColor2 AverageColor(GradientDescriptor descriptor)
	{
		int num = checked(descriptor.GetColors().Length);
		ColorVector sum = new ColorVector(0f);
		checked
		{
			float num2 = (descriptor.GetPositions() != null) ? 0.5f : (0.5f / (float)(num - 1));
			int num3 = num - 2;
			for (int i = 0; i <= num3; i++)
			{
				ColorVector current = GradientFactory.ToVector(descriptor.GetColors()[i]);
				ColorVector next = GradientFactory.ToVector(descriptor.GetColors()[i + 1]);
				float num4 = (descriptor.GetPositions() != null) ? (descriptor.GetPositions()[i + 1] - descriptor.GetPositions()[i]) : 1f;
				sum += (next + current) * num2 * num4;
			}
			if (descriptor.GetPositions() != null)
			{
				if (descriptor.GetPositions()[0] > 0f)
				{
					ColorVector first = GradientFactory.ToVector(descriptor.GetColors()[0]);
					sum += first * descriptor.GetPositions()[0];
				}
				if (descriptor.GetPositions()[checked(num - 1)] < 1f)
				{
					ColorVector last = GradientFactory.ToVector(descriptor.GetColors()[checked(num - 1)]);
					sum += last * (1f - descriptor.GetPositions()[checked(num - 1)]);
				}
			}
			return GradientFactory.ToColor(sum);
		}
	}

	private static ColorVector ToVector(ArgbColor2 color)
	{
		return new ColorVector((float)color.GetA(), (float)color.GetR(), (float)color.GetG(), (float)color.GetB());
	}

	private static ArgbColor2 ToColor(ColorVector vector)
	{
		return vector.ToColor(false, true);
	}

	/// <summary>
	/// Drops a redundant stop from three-stop gradients. When the first two positions sit at 0
	/// (within 0.00024414062), the first stop is dropped; when the last two sit at 1, the last stop
	/// is dropped. Either drop requires Repeat or Mirror, or that the two coinciding colors are the
	/// same object. The (object) casts compare references, so equal but distinct color objects keep
	/// all three stops.
	/// </summary>
	private static GradientDescriptor SimplifyStops(GradientDescriptor descriptor)
	{
		bool flag = descriptor.GetPositions() == null || descriptor.GetPositions().Length != 3;
		GradientDescriptor result;
		if (flag)
		{
			result = descriptor;
		}
		else
		{
			bool flag2 = FixedPoint.IsNear(descriptor.GetPositions()[0], 0f, 0.00024414062f) && FixedPoint.IsNear(descriptor.GetPositions()[1], 0f, 0.00024414062f) && FixedPoint.IsNear(descriptor.GetPositions()[2], 1f, 0.00024414062f);
			if (flag2)
			{
				bool flag3 = descriptor.GetWrapKind() == WrapKind.Repeat || descriptor.GetWrapKind() == WrapKind.Mirror || (object)descriptor.GetColors()[0] == (object)descriptor.GetColors()[1];
				if (flag3)
				{
					GradientDescriptor trimmed = new GradientDescriptor(descriptor);
					trimmed.SetColors(new ArgbColor2[] { descriptor.GetColors()[1], descriptor.GetColors()[2] });
					trimmed.SetPositions(new float[] { descriptor.GetPositions()[1], descriptor.GetPositions()[2] });
					result = trimmed;
					return result;
				}
			}
			else
			{
				bool flag4 = FixedPoint.IsNear(descriptor.GetPositions()[0], 0f, 0.00024414062f) && FixedPoint.IsNear(descriptor.GetPositions()[1], 1f, 0.00024414062f) && FixedPoint.IsNear(descriptor.GetPositions()[2], 1f, 0.00024414062f);
				if (flag4)
				{
					bool flag5 = descriptor.GetWrapKind() == WrapKind.Repeat || descriptor.GetWrapKind() == WrapKind.Mirror || (object)descriptor.GetColors()[1] == (object)descriptor.GetColors()[2];
					if (flag5)
					{
						GradientDescriptor trimmed2 = new GradientDescriptor(descriptor);
						trimmed2.SetColors(new ArgbColor2[] { descriptor.GetColors()[0], descriptor.GetColors()[1] });
						trimmed2.SetPositions(new float[] { descriptor.GetPositions()[0], descriptor.GetPositions()[1] });
						result = trimmed2;
						return result;
					}
				}
			}
			result = descriptor;
		}
		return result;
	}

	/// <summary>
	/// Pads the stops to span 0..1 by repeating the end colors, so the first position is always 0.
	/// It then clamps each later position into [previous, 1] so the positions never decrease. If
	/// every gap matches the first one within 0.00024414062, the positions are set to null. For
	/// example, 0, 0.5, 1 ends with null positions. In contrast, 0.25, 0.75 is padded to 0, 0.25,
	/// 0.75, 1, whose gaps are 0.25, 0.5 and 0.25, so the positions are kept.
	/// </summary>
	private static GradientDescriptor NormalizeStops(GradientDescriptor descriptor)
	{
		bool flag = descriptor.GetPositions() == null;
		GradientDescriptor result;
		if (flag)
		{
			result = descriptor;
		}
		else
		{
			GradientDescriptor normalized = new GradientDescriptor(descriptor);
			checked
			{
				List<ArgbColor2> colorList = new List<ArgbColor2>(normalized.GetColors());
				List<float> positionList = new List<float>(normalized.GetPositions());
				bool flag2 = descriptor.GetPositions()[0] != 0f;
				int num = descriptor.GetPositions().Length - 1;
				bool flag3 = descriptor.GetPositions()[num] != 1f;
				if (flag2)
				{
					colorList.Insert(0, colorList[0]);
					positionList.Insert(0, 0f);
				}
				if (flag3)
				{
					colorList.Add(colorList[colorList.Count - 1]);
					positionList.Add(1f);
				}
				bool flag4 = true;
				float num2 = 0f;
				int num3 = 1;
				// The reference gap is taken from the second position before the loop clamps it.
				float num4 = positionList[num3] - num2;
				int num5 = num3;
				int num6 = positionList.Count - 1;
				for (int i = num5; i <= num6; i++)
				{
					float num7 = FixedPoint.Clamp(positionList[i], num2, 1f);
					flag4 &= FixedPoint.IsNear(num4, num7 - num2, 0.00024414062f);
					positionList[i] = (num2 = num7);
				}
				normalized.SetColors(colorList.ToArray());
				normalized.SetPositions(positionList.ToArray());
				bool flag5 = flag4;
				if (flag5)
				{
					normalized.SetPositions(null);
				}
				result = normalized;
			}
		}
		return result;
	}
}
