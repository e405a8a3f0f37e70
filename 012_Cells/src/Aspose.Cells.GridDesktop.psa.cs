/*
 * Builds the outline and text area of a four-sided slanted shape, plus a static six-point helper.
 * CreatePath and ApplyBounds size the slant offset from the smaller side times the first
 * adjustment value over 100000, or a fixed default fraction without adjustments; a zero or
 * negative offset falls back to a plain rectangle or inset.
 */
using System;

internal sealed class PresetShapeGeometry2 : ShapeBase3
{
	internal override System.Drawing.Drawing2D.GraphicsPath CreatePath(System.Drawing.RectangleF bounds)
	{
		System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
		float num;
		if (this.ShapeSettings.GetAdjustments() != null && this.ShapeSettings.GetAdjustments().Values.Count > 0)
		{
			// A 200 by 100 box with adjustment 25000 gives an offset of 100 * 25000 / 100000 = 25.
			num = (float)Math.Min(bounds.Width, bounds.Height) * System.Convert.ToSingle(this.ShapeSettings.GetAdjustments().Values[0]) / 100000f;
		}
		else
		{
			num = (float)Math.Min(bounds.Width, bounds.Height) * 0.23958f;
		}
		if (num <= 0f)
		{
			graphicsPath.AddRectangle(bounds);
			graphicsPath.CloseFigure();
			return graphicsPath;
		}
		System.Drawing.PointF[] array2 = new System.Drawing.PointF[4];
		// Kinds 2 and 4 pull the top-right and bottom-left corners in by the offset, 1 and 3 the
		// top-left and bottom-right; points are placed from currentX and currentY, not bounds.X
		// and bounds.Y.
		switch (this.ShapeSettings.ShapeKind)
		{
		case 2:
		case 4:
			array2[0] = new System.Drawing.PointF(this.currentX, this.currentY);
			array2[1] = new System.Drawing.PointF(bounds.Width - num + this.currentX, this.currentY);
			array2[2] = new System.Drawing.PointF(bounds.Width + this.currentX, bounds.Height + this.currentY);
			array2[3] = new System.Drawing.PointF(num + this.currentX, bounds.Height + this.currentY);
			break;
		case 1:
		case 3:
			array2[0] = new System.Drawing.PointF(num + this.currentX, this.currentY);
			array2[1] = new System.Drawing.PointF(bounds.Width + this.currentX, this.currentY);
			array2[2] = new System.Drawing.PointF(bounds.Width - num + this.currentX, bounds.Height + this.currentY);
			array2[3] = new System.Drawing.PointF(this.currentX, bounds.Height + this.currentY);
			break;
		}
		graphicsPath.AddLine(array2[0], array2[1]);
		graphicsPath.AddLine(array2[1], array2[2]);
		graphicsPath.AddLine(array2[2], array2[3]);
		graphicsPath.AddLine(array2[3], array2[0]);
		graphicsPath.CloseFigure();
		return graphicsPath;
	}

	/// <summary>
	/// Insets by 8% of the incoming bounds on each side plus 0.42 of the offset. With both boxes
	/// 200 by 100 at 0,0 and offset 23.958, margins are 16 and 8, the extra is 10.062, giving X
	/// 26.062, Y 18.062, width 147.876, height 63.876.
	/// </summary>
	internal override System.Drawing.RectangleF ApplyBounds(System.Drawing.RectangleF bounds)
	{
		System.Drawing.RectangleF innerRect = new System.Drawing.RectangleF(this.originX, this.originY, this.ShapeSettings.GetBounds().Width, this.ShapeSettings.GetBounds().Height);
		float num;
		if (this.ShapeSettings.GetAdjustments() != null && this.ShapeSettings.GetAdjustments().Values.Count > 0)
		{
			num = (float)Math.Min(innerRect.Width, innerRect.Height) * System.Convert.ToSingle(this.ShapeSettings.GetAdjustments().Values[0]) / 100000f;
		}
		else
		{
			num = (float)Math.Min(innerRect.Width, innerRect.Height) * 0.23958f;
		}
		float num2 = 0.08f;
		float num3 = bounds.Width * num2;
		float num4 = bounds.Height * num2;
		if (num <= 0f)
		{
			return new System.Drawing.RectangleF(bounds.X + num3, bounds.Y + num4, bounds.Width - 2f * num3, bounds.Height - 2f * num4);
		}
		bounds.X = innerRect.X + num3 + num / 2f * (1f - 2f * num2);
		bounds.Y = innerRect.Y + num4 + num / 2f * (1f - 2f * num2);
		bounds.Width = innerRect.Width - 2f * (num3 + num / 2f * (1f - 2f * num2));
		bounds.Height = innerRect.Height - 2f * (num4 + num / 2f * (1f - 2f * num2));
		return bounds;
	}

	/// <summary>
	/// Points run from top centre clockwise to the left middle; the first adjustment item's value
	/// is used as a fraction of the smaller side as is, without the 100000 scale.
	/// </summary>
	internal static System.Drawing.PointF[] BuildHexagonPoints(System.Drawing.RectangleF bounds, CopyableItem adjustments)
	{
		float x = bounds.X;
		float y = bounds.Y;
		float y2 = bounds.Y + bounds.Height;
		float num = x + bounds.Width / 2f;
		float num2 = y + bounds.Height / 2f;
		float width2 = bounds.Width;
		float height = bounds.Height;
		float num3 = (float)Math.Min(width2, height) * 0.23958f;
		if (adjustments != null)
		{
			if (adjustments.GetOrCreateItems().Count > 0)
			{
				num3 = (float)((double)Math.Min(width2, height) * adjustments.GetOrCreateItems()[0].GetValue());
			}
		}
		System.Drawing.PointF[] array = new System.Drawing.PointF[6];
		array[0] = new System.Drawing.PointF(num, y);
		array[1] = new System.Drawing.PointF(x + (width2 + num3) / 2f, y);
		array[2] = new System.Drawing.PointF(x + width2 - num3 / 2f, num2);
		array[3] = new System.Drawing.PointF(x + (width2 - num3) / 2f, y2);
		array[4] = new System.Drawing.PointF(num, y2);
		array[5] = new System.Drawing.PointF(x + num3 / 2f, array[2].Y);
		// Width 100, height 50 and offset 75 move the top and bottom centre points inward by 50 *
		// (1 - 100 / 75 / 2) = 16.667.
		if (num3 > width2 / 2f)
		{
			float num4 = height * (1f - width2 / num3 / 2f);
			array[0].Y += num4;
			array[4].Y -= num4;
		}
		return array;
	}
}
