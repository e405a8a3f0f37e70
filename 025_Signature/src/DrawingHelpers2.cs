using System.Drawing;

using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

/// <summary>
/// Drawing helpers for stamp rendering.
/// </summary>
internal static class DrawingHelpers2
{
	/// <summary>
	/// The eight points are read as four consecutive pairs, each the ends of one edge: top, left,
	/// right, bottom. The ends are offset so the edges do not overlap at the corners.
	/// </summary>
	public static Point[] GetBorderPoints(int width, int height, int thickness)
	{
		Point[] wavePoints = new Point[8];
		if (thickness == 1)
		{

			wavePoints[0] = new Point(0, 0);
			wavePoints[1] = new Point(width - 1, 0);
			wavePoints[2] = new Point(0, 1);

			wavePoints[3] = new Point(0, height);
			wavePoints[4] = new Point(width - 1, height - 1);
			wavePoints[5] = new Point(width - 1, 1);

			wavePoints[6] = new Point(width - 2, height - 1);
			wavePoints[7] = new Point(1, height - 1);
		}
		else
		{
			// lowerHalf is floor(t/2) and upperHalf is ceil(t/2), so together they equal the
			// thickness. For example, t = 5 gives 2 and 3, splitting the line around its center.
			int lowerHalf = thickness % 2 == 0 ? thickness / 2 : thickness / 2;
			int upperHalf = thickness % 2 == 0 ? thickness / 2 : (thickness + 1) / 2;

			wavePoints[0] = new Point(0, lowerHalf);
			wavePoints[1] = new Point(width - thickness, lowerHalf);

			wavePoints[2] = new Point(lowerHalf, thickness);
			wavePoints[3] = new Point(lowerHalf, height);

			wavePoints[4] = new Point(width - upperHalf, height - thickness);
			wavePoints[5] = new Point(width - upperHalf, 0);

			wavePoints[6] = new Point(width, height - upperHalf);
			wavePoints[7] = new Point(thickness, height - upperHalf);
		}

		return wavePoints;
	}

	#region Methods

	/// <summary>
	/// Creates a zoomed font.
	/// </summary>
	/// <param name="signFont">Sign font.</param>
	/// <param name="zoom">The zoom value.</param>
	/// <returns>
	/// The font.
	/// </returns>
	public static Font CreateScaledFont(SignatureFont signFont, double zoom)
	{
		FontStyle fontStyles = FontStyle.Regular;
		if (signFont.Bold)
		{
			fontStyles |= FontStyle.Bold;
		}
		if (signFont.Italic)
		{
			fontStyles |= FontStyle.Italic;
		}
		if (signFont.Underline)
		{
			fontStyles |= FontStyle.Underline;
		}
		if (signFont.Strikeout)
		{
			fontStyles |= FontStyle.Strikeout;
		}

		// Zoom exactly 1 keeps the size. Other zooms truncate toward zero, so 11 * 1.5 gives 16.
		// The zoom must keep the size above zero, or the Font constructor throws.
		return new Font(signFont.FontFamily, zoom.Equals(1) ? signFont.FontSize : (int)(signFont.FontSize * zoom), fontStyles);
	}

	/// <summary>
	/// Zooms an integer value.
	/// </summary>
	/// <param name="value">The value.</param>
	/// <param name="zoom">Zoom value.</param>
	/// <returns>
	/// The zoomed value.
	/// </returns>
	public static int ScaleInt(int value, double zoom)
	{
		// Truncates toward zero, so 7 * 0.5 gives 3.
		return zoom.Equals(1) ? value : (int)(value * zoom);
	}

	/// <summary>
	/// Zooms a value into a float.
	/// </summary>
	/// <param name="value">The value.</param>
	/// <param name="zoom">The zoom value.</param>
	/// <returns>
	/// The zoomed value.
	/// </returns>
	public static float ScaleFloat(double value, double zoom)
	{
		return zoom.Equals(1) ? (float)value : (float)(value * zoom);
	}

	/// <summary>
	/// Zooms the size of a rectangle.
	/// </summary>
	/// <param name="rect">Rect to zoom. </param>
	/// <param name="zoom">Zoom value.</param>
	/// <returns>Zoomed rect.</returns>
	public static Rectangle ScaleRectangle(Rectangle rect, double zoom)
	{
		// Only width and height are scaled; X and Y are kept.
		return zoom.Equals(1) ? rect : new Rectangle(rect.X, rect.Y, (int)(rect.Width * zoom), (int)(rect.Height * zoom));
	}

	/// <summary>
	/// Applies the zoom value as transparency.
	/// </summary>
	/// <param name="color">Color to zoom.</param>
	/// <param name="zoom">Processing zoom value.</param>
	/// <returns>The resulting color.</returns>
	public static Color ScaleColor(Color color, double zoom)
	{
		Color result = color;
		// Zoom in (0, 1] becomes alpha 256 * (1 - zoom); 0.25 gives 192, and zoom 1 gives 0, fully
		// transparent. Zoom 0 is excluded because 256 is out of range for FromArgb. Other zooms
		// leave the color unchanged.
		if (zoom > 0 && zoom <= 1) {
			result = Color.FromArgb((int)(256 * (1 - zoom)), (int)color.R, (int)color.G, (int)color.B);
		}

		return result;
	}

	/// <summary>
	/// Measures the string.
	/// </summary>
	/// <param name="value">The string.</param>
	/// <param name="width">Width of the string.</param>
	/// <param name="height">Height of the string.</param>
	/// <param name="font">Font of the string.</param>
	/// <returns>The string bounds.</returns>
	internal static RectangleF MeasureText(string value, Font font, int width, int height)
	{
		RectangleF rect = new RectangleF(0f, 0f, width, height);

		// Measures only when a dimension is zero; an explicitly positive dimension always wins.
		if (width == 0 || height == 0) {
			// The small bitmap only supplies a Graphics for MeasureString. Rounding up keeps text
			// from being clipped.
			using (Image img = new Bitmap(10, 10, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
			using (Graphics graphicsMeasure = Graphics.FromImage(img))
			{
				SizeF bounds = graphicsMeasure.MeasureString(value, font);
				rect.Width = (float)System.Math.Ceiling(bounds.Width);
				rect.Height = (float)System.Math.Ceiling(bounds.Height);
				if (width > 0) {
					rect.Width = width;
				}

				if (height > 0) {
					rect.Height = height;
				}
			}
		}

		return rect;
	}

	/// <summary>
	/// Creates the stamp renderer.
	/// </summary>
	/// <param name="stampType">Stamp type.</param>
	/// <param name="lines">Lines collection.</param>
	/// <param name="stampRect">The stamp rectangle.</param>
	/// <param name="xAfterResize">X value after resize.</param>
	/// <param name="zoom">Zoom value.</param>
	/// <returns>Stamp renderer instance.</returns>
	internal static StampElement CreateStampShape(StampType stampType, StampLine lines, Rectangle stampRect, ref int xAfterResize, double zoom)
	{
		// Stamp types other than Round and Square return null.
		StampElement renderer = null;

		if (stampType.Equals(StampTypes.Round)) {
			renderer = new EllipseStampRenderer(lines, stampRect, ref xAfterResize, zoom);
		}

		if (stampType.Equals(StampTypes.Square)) {
			renderer = new StampLineRenderer3(lines, stampRect, ref xAfterResize, zoom);
		}

		return renderer;
	}

	/// <summary>
	/// Calculates the stamp bounds.
	/// </summary>
	/// <param name="signOptions">Stamp sign options instance.</param>
	/// <param name="fullStampRect">Full stamp rect area.</param>
	/// <param name="backgroundRect">Background rect area.</param>
	/// <param name="top">Top of the bounds.</param>
	/// <param name="height">Height of the bounds.</param>
	/// <returns>
	/// Calculated rect.
	/// </returns>
	internal static Rectangle CalculateStampBounds(StampSignOptions signOptions, Rectangle fullStampRect, Rectangle backgroundRect, int top, int height)
	{
		double dy;
		int dySelection = 0;
		// For round stamps with outer lines, finds the leftmost x where the band edges at top and
		// top + height meet the ellipse of backgroundRect. The result is centered, so width 200
		// with x = 30 gives a rect from 30 with width 140.
		Point centerPoint = new Point(fullStampRect.Width / 2, fullStampRect.Height / 2);
		if (signOptions.OuterLines.Count > 0) {
			if (signOptions.StampType.Equals(StampTypes.Round)) {
				int stampHeight = fullStampRect.Height - top;
				int underHorLineY = fullStampRect.Height - (top + height);
				double a = backgroundRect.Height;
				double b = backgroundRect.Width;

				double evaluatedY = 0;
				double evaluatedUnderLineY = 0;
				double previousDy = fullStampRect.Width;
				double previousUnderDy = fullStampRect.Width;
				for (dy = 0; dy < fullStampRect.Width; dy++) {
					// The distance from the ellipse equation falls, then rises; the x just before
					// the first rise is the closest fit.
					double error = System.Math.Abs((System.Math.Pow((dy - centerPoint.X), 2) / System.Math.Pow(b / 2, 2)) + (System.Math.Pow((stampHeight - centerPoint.Y), 2) / System.Math.Pow(a / 2, 2)) - 1);

					if (error > previousDy && evaluatedY.Equals(0)) {
						evaluatedY = dy - 1;
					}

					previousDy = error;

					double error1 = System.Math.Abs((System.Math.Pow((dy - centerPoint.X), 2) / System.Math.Pow(b / 2, 2)) + (System.Math.Pow((underHorLineY - centerPoint.Y), 2) / System.Math.Pow(a / 2, 2)) - 1);

					if (error1 > previousUnderDy && evaluatedUnderLineY.Equals(0)) {
						evaluatedUnderLineY = dy - 1;
					}

					previousUnderDy = error1;
				}

				// The wider of the two edge hits is used so both band edges stay inside the
				// ellipse, plus two pixels of margin.
				dySelection = (int)System.Math.Max(evaluatedY, evaluatedUnderLineY) + 2;
			}

			// Square stamps inset by the background X. Without outer lines the inset stays 0 and
			// the full width is used.
			if (signOptions.StampType.Equals(StampTypes.Square)) {
				dySelection = backgroundRect.X;
			}
		}

		return new Rectangle(dySelection, top, (centerPoint.X - dySelection) * 2, height);
	}
	#endregion
}
