/*
 * Transfers a pen's settings to a graphics state builder. Apply first works out an effective line
 * width from the pen and the builder's current matrix. It then applies the miter limit, width,
 * caps, join and converted brush through the builder's setters. Finally it either clears the dash
 * settings or sets a dash pattern scaled by that width.
 */
using System;
using SelneNo;

internal sealed class PenStyleApplier
{
	private readonly BrushConverter brushConverter;
	private readonly GraphicsStateBuilder stateBuilder;

	public PenStyleApplier(BrushConverter brushConverter, GraphicsStateBuilder stateBuilder)
	{
		if (brushConverter == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522696303));
		}
		if (stateBuilder == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522696272));
		}
		this.brushConverter = brushConverter;
		this.stateBuilder = stateBuilder;
	}

	public void Apply(PenStyle2 pen)
	{
		if (pen == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522696261));
		}
		float width = GetEffectiveWidth(pen);
		ApplyStroke(pen, width);
		ApplyDash(pen, width);
	}

	private static bool HasScale(Transform2D transform)
	{
		return transform != null && AffineMatrixHelper.HasScale(transform);
	}

	private static float[] GetDashArray(PenStyle2 pen, float scale)
	{
		return ScaleDashes(DashPatterns.GetDashArray(pen), scale);
	}

	/// <summary>
	/// Each dash is multiplied by the width and made non-negative, so [3, 1] with width 2 gives [6,
	/// 2].
	/// </summary>
	private static float[] ScaleDashes(float[] dashes, float scale)
	{
		float[] result = new float[dashes.Length];
		for (int i = 0; i < result.Length; i++)
		{
			result[i] = Math.Abs(dashes[i] * scale);
		}
		return result;
	}

	/// <summary>
	/// Without a scaling matrix the width is raised to at least 1, so 0 or 0.5 becomes 1. With
	/// scaling, the pen width is kept when its scaled size is at least 1; otherwise the width comes
	/// from applying the inverted scale to 1.
	/// </summary>
	private float GetEffectiveWidth(PenStyle2 pen)
	{
		if (!HasScale(stateBuilder.GetMatrix()))
		{
			return Math.Max(pen.GetWidth(), 1f);
		}
		Transform2D transform = AffineMatrixHelper.ExtractScale(stateBuilder.GetMatrix());
		if (AffineMatrixHelper.GetScale(transform, pen.GetWidth()) >= 1f)
		{
			return pen.GetWidth();
		}
		transform = transform.Inverse();
		return AffineMatrixHelper.GetScale(transform, 1f);
	}

	private void ApplyStroke(PenStyle2 pen, float width)
	{
		stateBuilder.SetMiterLimit(pen.GetMiterLimit());
		stateBuilder.SetAlpha(width);
		stateBuilder.SetLineCap(GraphicsEnumConverter.ToLineCap(pen.GetStartCap()));
		stateBuilder.SetLineJoin(GraphicsEnumConverter.ToLineJoin(pen.GetLineJoin()));
		stateBuilder.SetDash(brushConverter.ConvertBrush(pen.GetBrush()));
	}

	/// <summary>
	/// A solid pen resets the dash settings to 0 and an empty pattern. Other styles get the dash
	/// offset times the width and the scaled dash array.
	/// </summary>
	private void ApplyDash(PenStyle2 pen, float width)
	{
		if (pen.GetDashStyle() == DashStyle.Solid)
		{
			ClearDash();
			return;
		}
		ApplyDashPattern(pen, width);
	}

	private void ApplyDashPattern(PenStyle2 pen, float width)
	{
		stateBuilder.SetLineWidth(pen.GetDashOffset() * width);
		if (pen.GetDashStyle() != DashStyle.Solid)
		{
			stateBuilder.SetDashPattern(GetDashArray(pen, width));
		}
	}

	private void ClearDash()
	{
		stateBuilder.SetLineWidth(0f);
		stateBuilder.SetDashPattern(new float[0]);
	}
}
