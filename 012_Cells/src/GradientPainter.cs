/*
 * Turns GDI+ brushes into DrawingGroup trees of vector elements. A linear gradient becomes one
 * filled polygon per pair of neighbouring stops, each painted with a two-colour ColorPairBrush.
 * When the wrap mode is not Clamp, that gradient is repeated as translated copies across the
 * target area. Image brushes become one ImageElement, built from the image tiled into a metafile
 * or PNG stream, or from the brush painted into a bitmap. Radial blends are approximated by many
 * outlined rings whose colour steps linearly between stops.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Collections;
using System.Xml.Serialization;

internal sealed class GradientPainter
{
	internal static ArrayList CreateBandList(Color startColor, Color endColor, RectangleF bounds, ColorBand band, int count)
	{
		return BandBuilder.axyu(startColor, endColor, bounds, band, count);
	}

	/// <summary>
	/// Band edges come from the ColorBlend stops laid horizontally across brush.Rectangle and then
	/// mapped through brush.Transform; when InterpolationColors is null, no bands are added.
	/// </summary>
	internal static DrawingGroup FromLinearGradient(LinearGradientBrush brush, RectangleF area)
	{
		RectangleF rectangle = brush.Rectangle;
		ColorBlend interpolationColors = brush.InterpolationColors;
		Matrix transform = brush.Transform;
		DrawingGroup group = new DrawingGroup();
		ColorPairBrush bandBrush;
		if (interpolationColors != null)
		{
			Color[] colors = interpolationColors.Colors;
			float[] positions = interpolationColors.Positions;
			// Consecutive stops that share a position are collapsed by walking from the end and
			// keeping the first entry seen, which is the one with the highest index. For positions
			// {0, 0.5, 0.5, 1} with colours {A, B, C, D}, the walk keeps D, C and A, and the
			// reversal yields {0, 0.5, 1} with {A, C, D}.
			if (positions.Length > 1)
			{
				ArrayList positionList = new ArrayList();
				ArrayList colorList = new ArrayList();
				positionList.Add(positions[positions.Length - 1]);
				colorList.Add(colors[positions.Length - 1]);
				float lastPosition = positions[positions.Length - 1];
				for (int index = positions.Length - 2; index >= 0; index--)
				{
					float position = positions[index];
					if (position != lastPosition)
					{
						positionList.Add(positions[index]);
						colorList.Add(colors[index]);
						lastPosition = position;
					}
				}
				positionList.Reverse();
				colorList.Reverse();
				positions = new float[positionList.Count];
				for (int index = 0; index < positions.Length; index++)
				{
					positions[index] = (float)positionList[index];
				}
				colors = new Color[colorList.Count];
				for (int index = 0; index < colors.Length; index++)
				{
					colors[index] = (Color)colorList[index];
				}
			}
			// Inner stops yield two points one unit apart and the end stops one each, so n stops
			// give 2n-2 points. With Left 0, Width 100 and stops {0, 0.5, 1}, the x values are 0,
			// 51, 50, 100; band 0 spans 0 to 51 and band 1 spans 50 to 100, so adjacent bands
			// overlap by one unit.
			PointF[] topPoints = new PointF[2 * positions.Length - 2];
			PointF[] bottomPoints = new PointF[2 * positions.Length - 2];
			int pointIndex = 0;
			for (int i = 0; i < positions.Length; i++)
			{
				if (i > 0 && i < positions.Length - 1)
				{
					topPoints[pointIndex] = new PointF(rectangle.Left + positions[i] * rectangle.Width + 1f, rectangle.Top);
					bottomPoints[pointIndex] = new PointF(rectangle.Left + positions[i] * rectangle.Width + 1f, rectangle.Bottom);
					pointIndex++;
					topPoints[pointIndex] = new PointF(topPoints[pointIndex - 1].X - 1f, topPoints[pointIndex - 1].Y);
					bottomPoints[pointIndex] = new PointF(bottomPoints[pointIndex - 1].X - 1f, bottomPoints[pointIndex - 1].Y);
					pointIndex++;
				}
				else
				{
					topPoints[pointIndex] = new PointF(rectangle.Left + positions[i] * rectangle.Width, rectangle.Top);
					bottomPoints[pointIndex] = new PointF(rectangle.Left + positions[i] * rectangle.Width, rectangle.Bottom);
					pointIndex++;
				}
			}
			// Points go through the brush transform before snapping and unit conversion, so the
			// bands follow any rotation or scaling in that transform.
			transform.TransformPoints(topPoints);
			transform.TransformPoints(bottomPoints);
			GradientPainter.SnapToZero(topPoints);
			GradientPainter.SnapToZero(bottomPoints);
			for (int index = 0; index < topPoints.Length; index++)
			{
				topPoints[index] = new PointF((float)UnitConverter2.bqzv((double)topPoints[index].X), (float)UnitConverter2.bqzv((double)topPoints[index].Y));
				bottomPoints[index] = new PointF((float)UnitConverter2.bqzv((double)bottomPoints[index].X), (float)UnitConverter2.bqzv((double)bottomPoints[index].Y));
			}
			pointIndex = 0;
			for (int band = 0; band < colors.Length - 1; band++)
			{
				bandBrush = new ColorPairBrush(topPoints[pointIndex], topPoints[pointIndex + 1], colors[band], colors[band + 1], 1f);
				ShapeElement4 shape = ShapeElement4.CreatePolygon(new PointF[]
				{
					topPoints[pointIndex],
					topPoints[pointIndex + 1],
					bottomPoints[pointIndex + 1],
					bottomPoints[pointIndex]
				}, true);
				shape.SetFill(bandBrush);
				group.aroh(shape);
				pointIndex += 2;
			}
		}
		if (!area.IsEmpty)
		{
			// Copies are plain translations by the width and height of the transformed rectangle's
			// bounding box.
			if (brush.WrapMode != WrapMode.Clamp)
			{
				DrawingGroup tiled = new DrawingGroup();
				tiled.aroh(group);
				GraphicsPath graphicsPath = new GraphicsPath();
				graphicsPath.AddRectangle(rectangle);
				RectangleF bounds = graphicsPath.GetBounds(transform);
				graphicsPath.Dispose();
				transform.Dispose();
				bounds = new RectangleF((float)UnitConverter2.bqzv((double)bounds.X), (float)UnitConverter2.bqzv((double)bounds.Y), (float)UnitConverter2.bqzv((double)bounds.Width), (float)UnitConverter2.bqzv((double)bounds.Height));
				// Left copies are added while the shifted left edge, less one unit, still lies
				// right of area.X. With bounds.X 100, width 50 and area.X 0, the tests give 99 and
				// then 49, so two copies are placed at offsets -50 and -100; the right, top and
				// bottom loops work the same way.
				int step = 0;
				while (bounds.X - 1f - (float)step * bounds.Width > area.X)
				{
					step++;
					DrawingGroup leftCopy = new DrawingGroup();
					leftCopy.SetTransform(new Matrix(1f, 0f, 0f, 1f, -(float)step * bounds.Width, 0f));
					leftCopy.aroh(group);
					tiled.aroh(leftCopy);
				}
				step = 0;
				while (bounds.Right + 1f + (float)step * bounds.Width < area.Right)
				{
					step++;
					DrawingGroup rightCopy = new DrawingGroup();
					rightCopy.SetTransform(new Matrix(1f, 0f, 0f, 1f, (float)step * bounds.Width, 0f));
					rightCopy.aroh(group);
					tiled.aroh(rightCopy);
				}
				// The finished horizontal row, which is the original plus its side copies, is
				// wrapped and repeated vertically, so each vertical copy carries the whole row.
				DrawingGroup row = tiled;
				tiled = new DrawingGroup();
				tiled.aroh(row);
				step = 0;
				while (bounds.Y - 1f - (float)step * bounds.Height > area.Y)
				{
					step++;
					DrawingGroup topCopy = new DrawingGroup();
					topCopy.SetTransform(new Matrix(1f, 0f, 0f, 1f, 0f, -(float)step * bounds.Height));
					topCopy.aroh(row);
					tiled.aroh(topCopy);
				}
				step = 0;
				while (bounds.Bottom + 1f + (float)step * bounds.Height < area.Bottom)
				{
					step++;
					DrawingGroup bottomCopy = new DrawingGroup();
					bottomCopy.SetTransform(new Matrix(1f, 0f, 0f, 1f, 0f, (float)step * bounds.Height));
					bottomCopy.aroh(row);
					tiled.aroh(bottomCopy);
				}
				return tiled;
			}
		}
		transform.Dispose();
		return group;
	}

	/// <summary>
	/// Coordinates with a magnitude under 0.0001 are set to exactly zero; other values are left as
	/// they are.
	/// </summary>
	private static void SnapToZero(PointF[] points)
	{
		for (int index = 0; index < points.Length; index++)
		{
			PointF pointF = points[index];
			bool changed = false;
			if (Math.Abs(pointF.X) < 0.0001f)
			{
				pointF.X = 0f;
				changed = true;
			}
			if (Math.Abs(pointF.Y) < 0.0001f)
			{
				pointF.Y = 0f;
				changed = true;
			}
			if (changed)
			{
				points[index] = new PointF(pointF.X, pointF.Y);
			}
		}
	}

	internal static DrawingGroup FromGradientBlend(BlendSource blend)
	{
		return GradientPainter.BuildRadialGradient(blend);
	}

	internal static DrawingGroup RasterizeBrush(BrushSource source, RectangleF area)
	{
		DrawingGroup group = new DrawingGroup();
		// With no area, or when bnlv() is null or identity, the image is placed at the bnlx()
		// bounds; otherwise the brush from akoz() is painted into a bitmap covering the area.
		if (area.IsEmpty || (source.bnlv() == null || source.bnlv().IsIdentity))
		{
			Image image = source.bnls();
			RectangleF imageBounds = source.bnlx();
			Stream stream = null;
			// When bnlt() is 0, the image is tiled to the size of its bounds: a Metafile is first
			// tried as a metafile stream, and any exception there falls back to PNG tiling; other
			// bnlt() values go through ImageToStream.
			if (source.bnlt() == 0)
			{
				if (image is Metafile)
				{
					try
					{
						stream = GradientPainter.TileToMetafile(image, new RectangleF(0f, 0f, imageBounds.Width, imageBounds.Height));
					}
					catch
					{
						stream = null;
					}
				}
				if (stream == null)
				{
					stream = GradientPainter.TileToPng(image, new RectangleF(0f, 0f, imageBounds.Width, imageBounds.Height));
				}
			}
			else
			{
				stream = ImageFileGraphics.ImageToStream(image);
			}
			ImageElement element = ImageElement.atzd(new PointF((float)UnitConverter2.bqzv((double)imageBounds.X), (float)UnitConverter2.bqzv((double)imageBounds.Y)), new SizeF((float)UnitConverter2.bqzv((double)imageBounds.Width), (float)UnitConverter2.bqzv((double)imageBounds.Height)), stream);
			stream.Dispose();
			group.aroh(element);
		}
		else
		{
			// The bitmap size is rounded up after bqzt conversion, so a converted width of 10.2
			// gives an 11-pixel bitmap; the finally block releases the bitmap even if painting or
			// saving throws.
			Bitmap bitmap = new Bitmap((int)Math.Ceiling((double)UnitConverter2.bqzt((double)area.Width)), (int)Math.Ceiling((double)UnitConverter2.bqzt((double)area.Height)));
			try
			{
				MemoryStream memoryStream = new MemoryStream();
				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					graphics.FillRectangle(source.akoz(), new RectangleF(0f, 0f, (float)bitmap.Width, (float)bitmap.Height));
				}
				bitmap.Save(memoryStream, ImageFormat.Png);
				ImageElement element = ImageElement.atzd(new PointF(area.X, area.Y), new SizeF(area.Width, area.Height), memoryStream);
				memoryStream.Dispose();
				group.aroh(element);
			}
			finally
			{
				bitmap.Dispose();
			}
		}
		return group;
	}

	private static Stream TileToMetafile(Image image, RectangleF bounds)
	{
		// Tile counts are rounded up so the grid covers the bounds. For a 250 by 100 area and a
		// 100 by 40 image, that is 3 columns and 3 rows, and the clip set below trims the
		// overhanging last tiles.
		int columns = (int)Math.Ceiling((double)(bounds.Width / image.Width));
		int rows = (int)Math.Ceiling((double)(bounds.Height / image.Height));
		MemoryStream memoryStream = new MemoryStream();
		MetafileRecorder recorder = new MetafileRecorder();
		try
		{
			recorder.Initialize();
			recorder.StartRecording(bounds, EmfType.EmfPlusDual, memoryStream, true);
			recorder.metafileGraphics.SetClip(bounds);
			using (SolidBrush emptyBrush = new SolidBrush(Color.Empty))
			{
				recorder.metafileGraphics.FillRectangle(emptyBrush, bounds);
			}
			int x = (int)bounds.X;
			for (int i = 0; i < columns; i++)
			{
				int y = (int)bounds.Y;
				for (int j = 0; j < rows; j++)
				{
					recorder.metafileGraphics.DrawImage(image, new Rectangle(x, y, image.Width, image.Height));
					y += image.Height;
				}
				x += image.Width;
			}
		}
		finally
		{
			recorder.Dispose();
		}
		// The DPI header is patched after the recorder has been disposed in the finally block, so
		// it works on the stream after recording has ended.
		float dpi = (float)DateConverter3.bbyz();
		MetafileRenderer.FixDpiHeader(memoryStream, (int)bounds.Width, (int)bounds.Height, dpi, dpi);
		return memoryStream;
	}

	private static Stream TileToPng(Image image, RectangleF bounds)
	{
		int columns = (int)Math.Ceiling((double)(bounds.Width / image.Width));
		int rows = (int)Math.Ceiling((double)(bounds.Height / image.Height));
		MemoryStream memoryStream = new MemoryStream();
		Bitmap bitmap = new Bitmap((int)bounds.Width, (int)bounds.Height);
		// The bitmap takes the image's resolution unless DateConverter3.bbyy(image) holds; tiles
		// use the same rounded-up grid as TileToMetafile, and the bitmap edge cuts off any
		// overhang.
		if (!DateConverter3.bbyy(image))
		{
			bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
		}
		Graphics graphics = Graphics.FromImage(bitmap);
		int x = (int)bounds.X;
		for (int i = 0; i < columns; i++)
		{
			int y = (int)bounds.Y;
			for (int j = 0; j < rows; j++)
			{
				graphics.DrawImage(image, new Rectangle(x, y, image.Width, image.Height));
				y += image.Height;
			}
			x += image.Width;
		}
		graphics.Dispose();
		bitmap.Save(memoryStream, ImageFormat.Png);
		bitmap.Dispose();
		return memoryStream;
	}

	private static DrawingGroup BuildRadialGradient(BlendSource blend)
	{
		DrawingGroup group = new DrawingGroup();
		ColorBlend colorBlend = blend.akot();
		if (colorBlend != null)
		{
			int count = colorBlend.Colors.Length;
			Color[] colors = new Color[count];
			float[] positions = new float[count];
			// reverse is always true here, so colours are taken from last to first and each
			// position p becomes 1 - p; stops {0, 0.3, 1} with colours {A, B, C} become {0, 0.7,
			// 1} with {C, B, A}.
			bool reverse = true;
			for (int i = 0; i < count; i++)
			{
				int sourceIndex = i;
				if (reverse)
				{
					sourceIndex = count - 1 - i;
				}
				colors[i] = colorBlend.Colors[sourceIndex];
				float position = colorBlend.Positions[sourceIndex];
				positions[i] = (reverse ? (1f - position) : position);
			}
			RectangleF bounds = blend.akov();
			RectangleF rectangleF = new RectangleF((float)UnitConverter2.bqzv((double)bounds.X), (float)UnitConverter2.bqzv((double)bounds.Y), (float)UnitConverter2.bqzv((double)bounds.Width), (float)UnitConverter2.bqzv((double)bounds.Height));
			PointF center = new PointF(rectangleF.X + rectangleF.Width / 2f, rectangleF.Y + rectangleF.Height / 2f);
			// The radius is half the larger side of the converted bounds, so a 200 by 100 box
			// gives a radius of 100.
			float radius;
			if (rectangleF.Width < rectangleF.Height)
			{
				radius = rectangleF.Height / 2f;
			}
			else
			{
				radius = rectangleF.Width / 2f;
			}
			group.aroh(GradientPainter.BuildRadialRings(center, radius, positions, colors, blend));
		}
		return group;
	}

	internal static DrawingGroup BuildRadialRings(PointF center, float radius, float[] positions, Color[] colors, BlendSource blend)
	{
		DrawingGroup group = new DrawingGroup();
		try
		{
			// distance carries on across every colour pair and grows by one step per iteration,
			// which sets each ring's scale to distance / radius; the first iteration, at distance
			// 0, draws nothing.
			double distance = 0.0;
			double maxSteps = 30.0;
			double overlap = 1.5;
			for (int i = 1; i < colors.Length; i++)
			{
				Color startColor = colors[i - 1];
				Color endColor = colors[i];
				int r = (int)startColor.R;
				int g = (int)startColor.G;
				int b = (int)startColor.B;
				int r2 = (int)endColor.R;
				int g2 = (int)endColor.G;
				int b2 = (int)endColor.B;
				double span = (positions[i] - positions[i - 1]) * radius;
				double step = 1.0;
				// Each pair's span is cut into 1-unit steps, or into 30 steps when the span is
				// below 30 units. A 70-unit span takes 71 iterations at offsets 0 to 70, a 15-unit
				// span uses steps of 0.5, and a zero span gives a zero step and no iterations.
				if (span < maxSteps)
				{
					step = span / maxSteps;
				}
				for (double offset = 0.0; offset < span + step / 2.0; offset += step)
				{
					int red = (int)((double)r + (double)(r2 - r) * (offset / span));
					int green = (int)((double)g + (double)(g2 - g) * (offset / span));
					int blue = (int)((double)b + (double)(b2 - b) * (offset / span));
					Color color = GradientPainter.ClampColor(red, green, blue);
					if (distance > 0.0)
					{
						// The shape from blend.akpa() is scaled by distance / radius about center,
						// since the translation center * (1 - scale) keeps center fixed; the pen
						// width is divided by scale so that, after scaling, the stroke is 1.5
						// steps wide and neighbouring rings overlap.
						float scale = (float)(distance / (double)radius);
						float width = (float)Math.Abs(step * overlap / (double)scale);
						BorderPen pen = new BorderPen(color, width);
						DrawingGroup ring = new DrawingGroup();
						ring.SetTransform(new Matrix(scale, 0f, 0f, scale, center.X * (1f - scale), center.Y * (1f - scale)));
						ShapeElement4 shape = blend.akpa();
						shape.SetStyle(pen);
						ring.aroh(shape);
						group.aroh(ring);
					}
					distance += step;
				}
			}
		}
		catch (Exception ex)
		{
			// Any exception goes to ErrorLogger.bxti, and the rings built so far are still
			// returned.
			ErrorLogger.bxti(ex);
		}
		return group;
	}

	/// <summary>
	/// Uses the same stepping as BuildRadialRings, but each ring is a plain ellipse of radius
	/// distance around center, with left and top kept at center minus distance, and each colour
	/// pair uses one fixed pen width of 1.5 steps.
	/// </summary>
	internal static DrawingGroup BuildPathRings(PointF center, float radius, float[] positions, Color[] colors)
	{
		DrawingGroup group = new DrawingGroup();
		try
		{
			double distance = 0.0;
			double left = center.X - distance;
			double top = center.Y - distance;
			double maxSteps = 30.0;
			double overlap = 1.5;
			for (int i = 1; i < colors.Length; i++)
			{
				Color startColor = colors[i - 1];
				Color endColor = colors[i];
				int r = (int)startColor.R;
				int g = (int)startColor.G;
				int b = (int)startColor.B;
				int r2 = (int)endColor.R;
				int g2 = (int)endColor.G;
				int b2 = (int)endColor.B;
				double span = (positions[i] - positions[i - 1]) * radius;
				double step = 1.0;
				if (span < maxSteps)
				{
					step = span / maxSteps;
				}
				float width = (float)Math.Abs(step * overlap);
				for (double offset = 0.0; offset < span + step / 2.0; offset += step)
				{
					int red = (int)((double)r + (double)(r2 - r) * (offset / span));
					int green = (int)((double)g + (double)(g2 - g) * (offset / span));
					int blue = (int)((double)b + (double)(b2 - b) * (offset / span));
					BorderPen pen = new BorderPen(GradientPainter.ClampColor(red, green, blue), width);
					if (distance > 0.0)
					{
						ShapeElement4 ellipse = ShapeElement4.CreateEllipse(new RectangleF((float)left, (float)top, (float)(2.0 * distance), (float)(2.0 * distance)));
						ellipse.SetStyle(pen);
						group.aroh(ellipse);
					}
					left -= step;
					top -= step;
					distance += step;
				}
			}
		}
		catch (Exception ex)
		{
			ErrorLogger.bxti(ex);
		}
		return group;
	}

	/// <summary>
	/// Each channel is clamped to 0..255 and the colour is returned fully opaque; 300, -5, 128
	/// becomes 255, 0, 128.
	/// </summary>
	private static Color ClampColor(int red, int green, int blue)
	{
		if (red < 0)
		{
			red = 0;
		}
		if (red > 255)
		{
			red = 255;
		}
		if (green < 0)
		{
			green = 0;
		}
		if (green > 255)
		{
			green = 255;
		}
		if (blue < 0)
		{
			blue = 0;
		}
		if (blue > 255)
		{
			blue = 255;
		}
		return Color.FromArgb(red, green, blue);
	}
}
