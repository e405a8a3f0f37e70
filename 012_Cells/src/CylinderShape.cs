/*
 * Builds a closed outline whose top and bottom edges are waves made of two half-ellipses, joined
 * by straight vertical sides. Text is drawn only in the middle band of the bounds. The ShapeKind
 * setting chooses the wave's phase, and any other value yields an empty path.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Aspose.Cells;
using Aspose.Cells.Drawing;

internal sealed class CylinderShape : ShapeBase3
{
	internal override GraphicsPath CreatePath(RectangleF bounds)
	{
		float x = bounds.X;
		float y = bounds.Y;
		float width = bounds.Width;
		float height = bounds.Height;
		GraphicsPath graphicsPath = new GraphicsPath();
		switch (ShapeSettings.ShapeKind)
		{
		// Each half-ellipse spans half the width and 0.2 of the height. For bounds (0,0,100,100),
		// the top runs from (0,10), dips to (25,20), rises to (75,0) and ends at (100,10). The
		// right side then runs down to (100,90).
		case 1:
		case 3:
		{
			graphicsPath.AddArc(x, y, 0.5f * width, 0.2f * height, 180f, -180f);
			graphicsPath.AddArc(x + 0.5f * width, y, 0.5f * width, 0.2f * height, 180f, 180f);
			graphicsPath.AddLine(x + width, y + 0.1f * height, x + width, y + 0.9f * height);
			graphicsPath.AddArc(x + 0.5f * width, y + 0.8f * height, 0.5f * width, 0.2f * height, 0f, -180f);
			graphicsPath.AddArc(x, y + 0.8f * height, 0.5f * width, 0.2f * height, 0f, 180f);
			graphicsPath.AddLine(x, y + 0.9f * height, x, y + 0.1f * height);
			break;
		}
		// This case uses the same geometry with the sweep signs swapped, so every hump is
		// inverted.
		case 2:
		case 4:
		{
			graphicsPath.AddArc(x, y, 0.5f * width, 0.2f * height, 180f, 180f);
			graphicsPath.AddArc(x + bounds.Width * 0.5f, y, 0.5f * width, 0.2f * height, 180f, -180f);
			graphicsPath.AddLine(x + width, y + 0.1f * height, x + width, y + 0.9f * height);
			graphicsPath.AddArc(x + bounds.Width * 0.5f, y + 0.8f * height, 0.5f * width, 0.2f * height, 0f, 180f);
			graphicsPath.AddArc(x, y + 0.8f * height, 0.5f * width, 0.2f * height, 0f, -180f);
			graphicsPath.AddLine(x, y + 0.9f * height, x, y + 0.1f * height);
			break;
		}
		}
		return graphicsPath;
	}

	internal override void DrawText(RectangleF bounds)
	{
		bounds = GetTextBounds(bounds);
		base.DrawText(bounds);
	}

	/// <summary>
	/// Keeps the full width and the band from 20% to 80% of the height, clear of both wavy edges.
	/// </summary>
	private RectangleF GetTextBounds(RectangleF bounds)
	{
		float x = bounds.X;
		float num = bounds.Y + bounds.Height * 0.2f;
		return new RectangleF(x, num, bounds.Width, bounds.Height * 0.6f);
	}

	/// <summary>
	/// Returns the top, left, bottom and right points, with the top and bottom points inset by 0.1
	/// of the height.
	/// </summary>
	internal static PointF[] GetDiamondPoints(RectangleF bounds)
	{
		float x = bounds.X;
		float y = bounds.Y;
		float num = bounds.Height;
		return new PointF[4]
		{
			new PointF(x + bounds.Width / 2f, y + 0.1f * num),
			new PointF(x, y + bounds.Height / 2f),
			new PointF(x + bounds.Width / 2f, bounds.Y + bounds.Height - 0.1f * num),
			new PointF(x + bounds.Width, y + bounds.Height / 2f)
		};
	}
}
