/*
 * Builds the outline of a box with an arrow from its side as one 11-point polygon, sized from the
 * element's bounds and up to four adjustment values, and records the rectangle that is later given
 * to SetTextBounds. Directions 1 and 2 put the box on the left with the arrow pointing right, and
 * 3 and 4 mirror that layout; any other direction yields an empty path. BuildShapePath must run
 * before ApplyBounds for the text bounds to match the drawn shape.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
#pragma warning disable 108
internal sealed class ShapeLayout2 : ShapeBase2
{
	private const float ShapeSize = 21600f;
	private const int FirstAdjustmentId = 327;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.Drawing.RectangleF bounds;
	internal ShapeLayout2(Canvas canvas, float left, float top, ElementContext context) : base(canvas, left, top, context)
	{
		bounds = new RectangleF(left, top, context.GetBounds().Width, context.GetBounds().Height);
	}
	internal override GraphicsPath BuildShapePath(RectangleF rect)
	{
		bounds = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
		float left = Left;
		float top = Top;
		float width = Context.GetBounds().Width;
		float height = Context.GetBounds().Height;
		float boxWidth = 0f;
		float headInset = 0f;
		float headBase = 0f;
		float stemInset = 0f;
		float?[] adjustments = new float?[4];
		if (ReadAdjustments(adjustments))
		{
			// Adjustments are fractions of 21600, with defaults for missing ones: a width of 216
			// gives a box 216 × 14294 / 21600 ≈ 142.9 wide. If ReadAdjustments returns false, all
			// four values stay 0.
			boxWidth = adjustments[0].HasValue ? width * (adjustments[0].Value / ShapeSize) : width * 14294f / ShapeSize;
			headInset = height * (adjustments[1] ?? 5233f) / ShapeSize;
			headBase = width * (adjustments[2] ?? 18106f) / ShapeSize;
			stemInset = height * (adjustments[3] ?? 7905f) / ShapeSize;
		}
		// stemTop works out to stemInset and headTop to headInset, so both insets are measured
		// from the top edge; headStart equals headBase.
		float stemHeight = height - 2f * stemInset;
		float headHalfHeight = height / 2f - headInset;
		float headLength = width - headBase;
		float headStart = width - headLength;
		float headTop = height / 2f - headHalfHeight;
		float stemTop = height / 2f - stemHeight / 2f;
		GraphicsPath path = new GraphicsPath();
		PointF[] points = new PointF[11];
		switch (Context.Direction)
		{
			case 1:
			case 2:
				points[0] = new PointF(left, top);
				points[1] = new PointF(left + boxWidth, top);
				points[2] = new PointF(left + boxWidth, top + stemTop);
				points[3] = new PointF(left + headStart, top + stemTop);
				points[4] = new PointF(left + headStart, top + headTop);
				points[5] = new PointF(left + width, top + height / 2f);
				points[6] = new PointF(left + headStart, top + height - headTop);
				points[7] = new PointF(left + headStart, top + height - stemTop);
				points[8] = new PointF(left + boxWidth, top + height - stemTop);
				points[9] = new PointF(left + boxWidth, top + height);
				points[10] = new PointF(left, top + height);
				path.AddPolygon(points);
				// Only this direction narrows the text bounds to the box part; directions 3 and 4
				// keep the rectangle passed in.
				bounds = new RectangleF(points[0], new SizeF(points[1].X - points[0].X, height));
				break;
			case 3:
			case 4:
				points[0] = new PointF(left + width - boxWidth, top);
				points[1] = new PointF(left + width, top);
				points[2] = new PointF(left + width, top + height);
				points[3] = new PointF(left + width - boxWidth, top + height);
				points[4] = new PointF(left + width - boxWidth, top + height - stemTop);
				points[5] = new PointF(left + headLength, top + height - stemTop);
				points[6] = new PointF(left + headLength, top + height - headTop);
				points[7] = new PointF(left, top + height / 2f);
				points[8] = new PointF(left + headLength, top + headTop);
				points[9] = new PointF(left + headLength, top + stemTop);
				points[10] = new PointF(left + width - boxWidth, top + stemTop);
				path.AddPolygon(points);
				break;
		}
		return path;
	}
	private bool ReadAdjustments(float?[] values)
	{
		var adjustments = Context.Geometry.Adjustments;
		int count = adjustments.Count;
		// Exactly four values are taken by position, and their ids are ignored.
		if (count == 4)
		{
			for (int i = 0; i < 4; i++)
			{
				values[i] = Convert.ToSingle(((ShapeAdjustment) adjustments[i]).GetValue());
			}
			return true;
		}
		// No values, or more than four, leave every slot null so that all defaults apply.
		if (count < 1 || count > 4)
		{
			return true;
		}
		int previous = -1;
		for (int i = 0; i < count; i++)
		{
			ShapeAdjustment adjustment = (ShapeAdjustment) adjustments[i];
			int slot = adjustment.GetId() - FirstAdjustmentId;
			// Ids map to slots starting at 327 and must rise strictly. Ids 327 and 329 fill slots
			// 0 and 2, while a repeat, a drop or an id past 330 fails the whole read.
			if (slot <= previous || slot > 3)
			{
				return false;
			}
			values[slot] = Convert.ToSingle(adjustment.GetValue());
			previous = slot;
		}
		return true;
	}
	internal override void ApplyBounds()
	{
		base.SetTextBounds(bounds);
	}
}
#pragma warning restore 108
