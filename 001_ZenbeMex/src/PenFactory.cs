/// <summary>
/// Builds a System.Drawing pen from a style, using a brush made from the fill and copying the
/// width, cap, join, miter, dash and alignment settings. A custom dash pattern is cleaned first:
/// zero or negative entries are merged away, and a pattern left with one entry or none makes the
/// pen solid. Otherwise the dash offset is wrapped into one pattern length. A round or square start
/// cap then becomes flat when the offset falls in a gap exactly half a unit before the next dash.
/// </summary>
internal sealed class PenFactory
{
	private PenFactory()
	{
	}

	internal static System.Drawing.Pen CreatePen(NodeWriter2 style)
	{
		// The brush is disposed when the method returns, and the pen is created from it before
		// that happens.
		using (System.Drawing.Brush brush = BitmapFactory.CreateBrush(style.GetFill(), System.Drawing.RectangleF.Empty))
		{
			System.Drawing.Pen pen;
			pen = new System.Drawing.Pen(brush);
			pen.Width = style.GetWidth();
			pen.StartCap = style.GetStartCap();
			pen.EndCap = style.GetEndCap();
			pen.LineJoin = style.GetLineJoin();
			pen.MiterLimit = style.GetMiterLimit();
			pen.DashOffset = style.GetDashOffset();
			pen.DashCap = style.GetDashCap();
			pen.Alignment = style.GetAlignment();
			pen.DashStyle = style.GetDashStyle();
			if (style.GetDashStyle() == System.Drawing.Drawing2D.DashStyle.Custom)
			{
				ApplyDashPattern(pen, style.GetDashPattern());
			}

			if (style.GetCompoundArray().Length != 0 && pen.Alignment != System.Drawing.Drawing2D.PenAlignment.Inset)
			{
				pen.CompoundArray = style.GetCompoundArray();
			}

			return pen;
		}
	}

	private static void ApplyDashPattern(System.Drawing.Pen pen, float[] pattern)
	{
		pattern = MergeGaps(pattern);
		float total = 0f;
		// Merging can leave a single entry, which cannot form a dash and a gap, so the pen is
		// drawn solid. For example, {2, 0, 3} becomes {5}.
		if (pattern == null || pattern.Length <= 1)
		{
			pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			return;
		}

		pen.DashPattern = pattern;
		foreach (float length in pattern)
		{
			total += length;
		}

		// Wrapping the offset by the pattern total turns an offset of 7 over {3, 1} (total 4) into
		// 3. A total close to zero is skipped, because wrapping by it gives no usable offset.
		if (!MathUtil.AreClose(total, 0f))
		{
			pen.DashOffset = pen.DashOffset % total;
			AdjustStartCap(pen, pen.DashOffset);
		}
	}

	private static float[] MergeGaps(float[] pattern)
	{
		if (pattern == null || pattern.Length == 0)
		{
			return pattern;
		}

		int index;
		float[] result;
		bool afterGap;
		int gapCount;
		gapCount = CountGaps(pattern);
		if (gapCount == 0)
		{
			return pattern;
		}

		// The result is sized as the length minus one per gap, with a minimum of one, and
		// trimmed to the kept entries afterwards.
		result = new float[System.Math.Max(pattern.Length - gapCount, 1)];
		index = 0;
		afterGap = false;
		foreach (float length in pattern)
		{
			if (length > 0f)
			{
				// A positive length after a zero or negative entry is added to the previous kept
				// entry, so {1, 0, 2, 3} becomes {3, 3}. A leading gap is simply dropped, because
				// no kept entry exists yet.
				if (afterGap && index > 0)
				{
					result[index - 1] += length;
				}
				else
				{
					result[index++] = length;
				}

				afterGap = false;
			}
			else
			{
				afterGap = true;
			}
		}

		// An all-gap pattern keeps one zero entry, which ApplyDashPattern then treats as solid.
		System.Array.Resize(ref result, System.Math.Max(index, 1));
		return result;
	}

	private static int CountGaps(float[] pattern)
	{
		int count = 0;
		foreach (float length in pattern)
		{
			if (length <= 0f)
			{
				count++;
			}
		}

		return count;
	}

	private static void AdjustStartCap(System.Drawing.Pen pen, float offset)
	{
		// Only a round or square start cap combined with a flat dash cap is changed.
		bool roundOrSquare = pen.StartCap == System.Drawing.Drawing2D.LineCap.Round || pen.StartCap == System.Drawing.Drawing2D.LineCap.Square;
		bool flatDash = pen.DashCap == System.Drawing.Drawing2D.DashCap.Flat;
		if (!(roundOrSquare & flatDash))
		{
			return;
		}

		float length = 0f;
		bool isGap = false;
		// Walks the pattern, subtracting each entry from the offset until the offset falls inside
		// one; odd indexes are gaps. With pattern {2, 1} and offset 2.5, the walk stops in the gap
		// with 0.5 left, so the start cap becomes flat.
		for (int i = 0; i < pen.DashPattern.Length; i++)
		{
			length = pen.DashPattern[i];
			isGap = i % 2 != 0;
			if (offset < length)
			{
				break;
			}

			offset -= length;
		}

		if (isGap && MathUtil.AreClose(length - offset, 0.5f))
		{
			pen.StartCap = System.Drawing.Drawing2D.LineCap.Flat;
		}
	}
}
