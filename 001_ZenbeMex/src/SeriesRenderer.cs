/*
 * Turns chart series geometry into drawing shapes added to the chart context's current group. The
 * constructor resolves two transforms from the layout, one for the x/y cell and one for the y
 * column, which the Map methods apply to points and rectangles. The Add methods build line, range
 * and bar shapes and style them through AxisLayoutHelper.cehm with series data and the context's
 * fill format. Solid fills are then reworked into faded, gradient or textured brushes by the
 * static helpers.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using ZenbeMex.Drawing.Charts;

internal sealed class SeriesRenderer
{

	private const int SolidFillKind = 0;

	private readonly ChartContext4 context;

	private readonly ChartSeries series;

	private readonly TransformMatrix plotTransform;

	private readonly TransformMatrix valueTransform;

	public SeriesRenderer(IGeometryCalculator layout, ChartSeries series, ChartContext4 context, int xAxisTransform, int yAxisTransform)
	{
		this.series = series;
		this.context = context;
		this.plotTransform = layout.GetCell(xAxisTransform, yAxisTransform);
		this.valueTransform = layout.GetColumn(yAxisTransform);
	}

	internal PointF MapPlotPoint(PointF p)
	{
		return this.plotTransform.elfp(p);
	}

	internal PointF MapValuePoint(PointF p)
	{
		return this.valueTransform.elfp(p);
	}

	internal PointF[] MapPlotPoints(PointF[] points)
	{
		// The transform receives only the copy, so the caller's array is never passed to it.
		PointF[] array = new PointF[points.Length];
		points.CopyTo(array, 0);
		this.plotTransform.elfp(array);
		return array;
	}

	internal PointF[] MapValuePoints(PointF[] points)
	{
		PointF[] array = new PointF[points.Length];
		points.CopyTo(array, 0);
		this.valueTransform.elfp(array);
		return array;
	}

	internal RectangleF MapPlotRect(RectangleF bounds)
	{
		return this.plotTransform.elfp(bounds);
	}

	internal RectangleF MapValueRect(RectangleF bounds)
	{
		return this.valueTransform.elfp(bounds);
	}

	internal DrawingShape BuildLineShape(PointF[] polyLine, bool left, int seriesIndex, float levelGap)
	{
		DrawingShape shape = DrawingShape.dbyc(polyLine, left, true);
		AxisLayoutHelper.cehm(shape, this.series.fdwr(seriesIndex), this.GetFillFormat(), this.series.fdwp());
		// levelGap is treated as a percentage by ApplyOpacity; for example, 30 becomes 0.3.
		shape.dbyc(SeriesRenderer.ApplyOpacity(shape.dbyd(), levelGap));
		AxisLayoutHelper.cehm(shape);
		return shape;
	}

	internal void AddLineShape(PointF[] polyLine, bool left, int seriesIndex, float levelGap)
	{
		this.AppendLineShape(polyLine, left, seriesIndex, levelGap, this.context.donz());
	}

	internal void AppendLineShape(PointF[] polyLine, bool left, int seriesIndex, float levelGap, ShapeGroup parent)
	{
		DrawingShape shape = this.BuildLineShape(polyLine, left, seriesIndex, levelGap);
		parent.ahsr(shape);
	}

	internal void AddRangeShape(RectangleF topBounds, RectangleF bottomBounds, int seriesIndex, bool darkToLight)
	{
		// Nothing is drawn when efpi holds for the union's width or height.
		RectangleF bounds = RectangleF.Union(topBounds, bottomBounds);
		if (MathUtil.efpi(bounds.Width) || MathUtil.efpi(bounds.Height))
		{
			return;
		}
		DrawingShape shape = new DrawingShape();
		// If either half is degenerate, a plain rectangle over the union replaces the two arcs.
		if (SeriesRenderer.IsDegenerate(topBounds) || SeriesRenderer.IsDegenerate(bottomBounds))
		{
			shape.dbye().aeha().Add(PathFigure.copg(bounds));
		}
		else
		{
			// darkToLight starts the top half-arc at -90 degrees, otherwise at -180, and the
			// bottom arc starts 180 degrees later. A line joins the end of the top arc to the
			// start of the bottom one before the figure is closed. An empty arc is left out, and
			// its dubo point is used for the line instead.
			float startAngle = (float)(darkToLight ? -90 : -180);
			PathFigure figure = new PathFigure();
			ArcGeometry topArc = new ArcGeometry(topBounds, (double)startAngle, 180.0);
			ArcGeometry bottomArc = new ArcGeometry(bottomBounds, (double)(startAngle + 180f), 180.0);
			if (!topArc.dubl().IsEmpty)
			{
				figure.copg(topArc);
			}
			figure.coph(topArc.dubl().IsEmpty ? topArc.dubo() : topArc.dubi(), bottomArc.dubl().IsEmpty ? bottomArc.dubo() : bottomArc.dubh());
			if (!bottomArc.dubl().IsEmpty)
			{
				figure.copg(bottomArc);
			}
			figure.coph(true);
			shape.dbye().aeha().Add(figure);
		}
		AxisLayoutHelper.cehm(shape, this.series.fdwr(seriesIndex), this.GetFillFormat(), this.series.fdwp());
		// The direction is inverted here, so a darkToLight range gets the gradient rotated by 90
		// degrees.
		shape.dbyc(SeriesRenderer.ApplyRotatedFill(shape.dbyd(), !darkToLight, bounds));
		this.context.donz().ahsr(shape);
	}

	private static bool IsDegenerate(RectangleF rect)
	{
		// A rectangle with an empty Size does not count; one with a non-empty size but efpi on one
		// side does.
		return !rect.Size.IsEmpty && (MathUtil.efpi(rect.Width) || MathUtil.efpi(rect.Height));
	}

	internal void AddBarShape(RectangleF bounds, int seriesIndex)
	{
		if (MathUtil.efpi(bounds.Width) || MathUtil.efpi(bounds.Height))
		{
			return;
		}
		DrawingShape shape = new DrawingShape();
		PathFigure figure = new PathFigure();
		ArcGeometry rectangle = new ArcGeometry(bounds);
		figure.copg(rectangle);
		shape.dbye().aeha().Add(figure);
		AxisLayoutHelper.cehm(shape, this.series.fdwr(seriesIndex), this.GetFillFormat(), this.series.fdwp());
		// Bar fills use a fixed 50, which gives a 0.5 easing curve.
		shape.dbyc(SeriesRenderer.ApplyOpacity(shape.dbyd(), 50f));
		this.context.donz().ahsr(shape);
	}

	internal static float[] ComputeSlopeOffsets(PointF[] points)
	{
		float[] array = new float[points.Length - 1];
		for (int i = 0; i < array.Length; i++)
		{
			// Each segment's value is 50 times one minus the sine of its angle, ranging from 0 to
			// 100. A dy of 0 with dx -10 gives 50, dy 10 with dx 0 gives 0, and dy -10 with dx 0
			// gives 100. n points give n-1 values.
			float sine = (float)Math.Sin(Math.Atan2((double)(points[i].Y - points[i + 1].Y), (double)(points[i].X - points[i + 1].X)));
			array[i] = 50f * (1f - sine);
		}
		return array;
	}

	internal static FillSource2 ApplyTexture(FillSource2 brush, RectangleF gradientBounds, IndexedList<byte[]> texturesCache)
	{
		// Only solid fills are replaced; null and every other kind are returned unchanged.
		if (brush == null || (int)brush.efxw() != SolidFillKind)
		{
			return brush;
		}
		byte[] texture = SeriesRenderer.GetTexture(((SolidFill)brush).ezvh(), texturesCache);
		ImageInfo2 info = ImageCodecHelper.LoadFromBytes(texture);
		BrushTarget textureBrush = new BrushTarget(texture, WrapMode.Clamp);
		RectangleF source = new RectangleF(0f, 0f, (float)info.beyw(), (float)info.beyx());
		RectangleF destination = UnitConverter.dpra(new RectangleF(0f, 0f, gradientBounds.Width, gradientBounds.Height));
		// Maps the texture's pixel rectangle onto the converted size of the bounds, then appends a
		// move to the bounds' top-left corner.
		textureBrush.byjt(TransformMatrix.elfp(source, destination));
		textureBrush.byjt().elfp(gradientBounds.Left, gradientBounds.Top, MatrixOrder.Append);
		return textureBrush;
	}

	private static byte[] GetTexture(ColorValue2 color, IndexedList<byte[]> texturesCache)
	{
		// Textures are cached per colour key, so each distinct key loads and tints the resource
		// image once.
		int key = color.dick();
		if (texturesCache[key] == null)
		{
			byte[] data;
			using (Stream stream = ResourceLoader4.fblt("Textures.flat.gif"))
			{
				data = StreamUtil.ReadAllBytes(stream);
			}
			using (Bitmap2 src = new Bitmap2(data))
			{
				BlockNode node = new BlockNode(src);
				// Scales red, green and blue by channel/127, so 127 keeps a channel as it is and
				// 254 doubles it. Alpha is scaled by dicf()/255.
				float[][] newValues = new float[][]
				{
					new float[]
					{
						(float)color.GetRed() / 127f,
						0f,
						0f,
						0f,
						0f
					},
					new float[]
					{
						0f,
						(float)color.GetGreen() / 127f,
						0f,
						0f,
						0f
					},
					new float[]
					{
						0f,
						0f,
						(float)color.GetBlue() / 127f,
						0f,
						0f
					},
					new float[]
					{
						0f,
						0f,
						0f,
						(float)color.dicf() / 255f,
						0f
					},
					new float[]
					{
						0f,
						0f,
						0f,
						0f,
						1f
					}
				};
				node.dzqj().ecco(new Combiner(newValues));
				node.dzqg();
				texturesCache[key] = node.dzqh();
			}
		}
		return texturesCache[key];
	}

	internal static FillSource2 ApplyOpacity(FillSource2 brush, float transparency)
	{
		if (brush == null)
		{
			return null;
		}
		// transparency is divided by 100 for the easing curve. Non-solid brushes pass through
		// untouched.
		EasingCurve curve = new EasingCurve((double)(transparency / 100f));
		if ((int)brush.efxw() == SolidFillKind)
		{
			return new SolidFill(curve.Transform(((SolidFill)brush).ezvh()));
		}
		return brush;
	}

	internal static FillSource2 ApplyRotatedFill(FillSource2 brush, bool darkToLight, RectangleF bounds)
	{
		if (brush == null)
		{
			return null;
		}
		if ((int)brush.efxw() == SolidFillKind)
		{
			TransformMatrix matrix = new TransformMatrix();
			if (!darkToLight)
			{
				// When darkToLight is false, the matrix rotates 90 degrees about the centre,
				// turning the gradient axis; otherwise it stays identity. The bounds are
				// transformed by the same matrix.
				matrix.elfp(90f, new PointF((bounds.Left + bounds.Right) / 2f, (bounds.Top + bounds.Bottom) / 2f), MatrixOrder.Prepend);
			}
			bounds = matrix.elfp(bounds);
			GradientSource gradient = new GradientSource(bounds);
			gradient.csje(SeriesRenderer.CreateGradientStops(((SolidFill)brush).ezvh()));
			gradient.byjt(matrix);
			return gradient;
		}
		return brush;
	}

	private static GradientStop3[] CreateGradientStops(ColorValue2 baseColor)
	{
		IParagraphLayout dark = new EasingCurve(0.25);
		IParagraphLayout light = new EasingCurve(0.6);
		// The stops are symmetric: the dark (0.25) curve at both edges, the light (0.6) curve at
		// 0.1 and 0.9, and the base colour in the middle.
		return new GradientStop3[]
		{
			new GradientStop3(dark.Transform(baseColor), 0f),
			new GradientStop3(light.Transform(baseColor), 0.1f),
			new GradientStop3(baseColor, 0.5f),
			new GradientStop3(light.Transform(baseColor), 0.9f),
			new GradientStop3(dark.Transform(baseColor), 1f)
		};
	}

	private FillFormat GetFillFormat()
	{
		return this.context.dooa().efrp();
	}
}
