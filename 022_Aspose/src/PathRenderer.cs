/*
 * Turns a run of path items from an AI document into drawing flags and geometry, and fills the
 * enclosed area pixel by pixel. WriteDocument collects the path items that follow in the document
 * context and sets the fill, stroke, clip, even-odd and relative flags from the painting operator
 * name. WriteStyle walks those children from last to first, building a bounding box and a list of
 * cubic segments. It then marks inside pixels by counting where a short ray from each pixel
 * crosses the segments, using the cubic, quadratic and linear solvers. WriteLayer instead hands
 * the children and flags to a CanvasContext.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Ai;

internal sealed class PathRenderer : AiObjectBase, IAiDocumentWriter
{
	private readonly List<IAiDocumentWriter> children = new List<IAiDocumentWriter>();
	/// <summary>
	/// Minimum X, minimum Y, maximum X, maximum Y; the first AiVersionRecord replaces these values
	/// outright, and every later point only widens them.
	/// </summary>
	private readonly float[] bounds = new float[] { 0, 0, 0, 0 };
	private bool hasStartPoint;
	private bool isFirstPoint = true;
	/// <summary>
	/// startPoint is the first point passed to UpdateCurrentPoint and never moves afterwards;
	/// currentPoint is the latest point.
	/// </summary>
	private PointF startPoint = new PointF();
	private PointF currentPoint = new PointF();
	private bool isFill;
	private bool isStroke;
	private bool isRelative;
	private bool isEvenOdd;
	private bool isClip;
	/// <summary>
	/// Each row holds eight floats, four x,y points of a cubic Bezier: indices 0, 2, 4 and 6 are x,
	/// and indices 1, 3, 5 and 7 are y.
	/// </summary>
	private readonly List<float[]> segments = new List<float[]>();
	/// <summary>
	/// One coefficient array per segment row at the same index; they are filled only by
	/// ComputeCoefficients, after all segments exist.
	/// </summary>
	private List<double[]> yCoefficients = new List<double[]>();
	private List<double[]> xCoefficients = new List<double[]>();

	public PathRenderer()
	{
	}

	public IAiDocumentWriter[] GetChildren()
	{
		return this.children.ToArray();
	}

	public bool IsFill()
	{
		return this.isFill;
	}

	private void SetFill(bool value)
	{
		this.isFill = value;
	}

	public bool IsStroke()
	{
		return this.isStroke;
	}

	private void SetStroke(bool value)
	{
		this.isStroke = value;
	}

	public bool IsRelative()
	{
		return this.isRelative;
	}

	private void SetRelative(bool value)
	{
		this.isRelative = value;
	}

	public bool IsEvenOdd()
	{
		return this.isEvenOdd;
	}

	private void SetEvenOdd(bool value)
	{
		this.isEvenOdd = value;
	}

	public bool IsClip()
	{
		return this.isClip;
	}

	private void SetClip(bool value)
	{
		this.isClip = value;
	}

	/// <summary>
	/// Uses Cardano's method after dividing by the leading coefficient, and falls back to the
	/// quadratic solver when that coefficient is below 0.00001 in size. The result can hold roots
	/// outside 0 to 1, or -1 placeholders, which callers filter out.
	/// </summary>
	public static double[] SolveCubic(double coefficient3, double coefficient2, double coefficient1, double constant)
	{
		if (Math.Abs(coefficient3) < 0.00001)
		{
			return SolveQuadratic(coefficient2, coefficient1, constant);
		}

		double[] result;
		double coefficient2Normalized = coefficient2 / coefficient3;
		double coefficient1Normalized = coefficient1 / coefficient3;
		double constantNormalized = constant / coefficient3;
		double halfSqrtToHalf;
		double oneThirdToHalf;
		double temp;

		double p = (3 * coefficient1Normalized - (coefficient2Normalized * coefficient2Normalized)) / 9;
		double q = (9 * coefficient2Normalized * coefficient1Normalized - 27 * constantNormalized - 2 * (coefficient2Normalized * coefficient2Normalized * coefficient2Normalized)) / 54;
		double s = (p * p * p) + (q * q);

		result = new double[3];
		if (s >= 0)
		{
			s = Math.Sqrt(s);
			halfSqrtToHalf = Math.Sign(q + s) * Math.Pow(Math.Abs(q + s), 1.0 / 3.0);
			oneThirdToHalf = Math.Sign(q - s) * Math.Pow(Math.Abs(q - s), 1.0 / 3.0);
			result[0] = (-coefficient2Normalized / 3) + (halfSqrtToHalf + oneThirdToHalf);
			result[1] = (-coefficient2Normalized / 3) - ((halfSqrtToHalf + oneThirdToHalf) / 2);
			result[2] = result[1];

			temp = Math.Abs(Math.Sqrt(3) * (halfSqrtToHalf - oneThirdToHalf) / 2);
			// If the imaginary part of the root pair is not negligible, both slots become -1,
			// which CountCrossings rejects; otherwise the repeated real root stays in both slots
			// and is counted twice.
			if (Math.Abs(temp) > 0.00001)
			{
				result[1] = result[2] = -1;
			}
		}
		else
		{
			// Three real roots in trigonometric form; s < 0 forces p³ < -q², so p is negative and
			// both square roots are real.
			temp = Math.Acos(q / Math.Sqrt(-Math.Pow(p, 3)));
			double sqrtR = Math.Sqrt(-p);
			double sqrtRMultip2 = 2.0 * sqrtR;
			double coefficient3ToCoefficient2 = coefficient2Normalized / 3.0;
			result[0] = (sqrtRMultip2 * Math.Cos(temp / 3)) - coefficient3ToCoefficient2;
			result[1] = (sqrtRMultip2 * Math.Cos((temp + (2 * Math.PI)) / 3)) - coefficient3ToCoefficient2;
			result[2] = (sqrtRMultip2 * Math.Cos((temp + (4 * Math.PI)) / 3)) - coefficient3ToCoefficient2;
		}

		return result;
	}

	/// <summary>
	/// Gives no root for a negative discriminant, one root when it is within 0.00001 of zero, and
	/// two roots otherwise; unlike SolveLinear, it does not drop roots outside 0 to 1.
	/// </summary>
	public static double[] SolveQuadratic(double coefficient2, double coefficient1, double constant)
	{
		if (Math.Abs(coefficient2) < 0.00001)
		{
			return SolveLinear(coefficient1, constant);
		}

		double d = (coefficient1 * coefficient1) - (4 * coefficient2 * constant);
		double divident = 2 * coefficient2;
		if (Math.Abs(d) < 0.00001)
		{
			return new[] { -coefficient1 / divident };
		}

		if (d > 0)
		{
			double rootD = Math.Sqrt(d);
			return new[] { (-coefficient1 - rootD) / divident, (-coefficient1 + rootD) / divident };
		}

		return new double[0];
	}

	public static double[] SolveLinear(double coefficient1, double constant)
	{
		// The division runs before the test, so a zero coefficient1 gives infinity or NaN here,
		// and the first condition then discards it.
		double result = -constant / coefficient1;
		if ((Math.Abs(coefficient1) < 0.00001) || (result < 0) || (result > 1))
		{
			return new double[0];
		}

		return new[] { result };
	}

	/// <summary>
	/// Converts one axis's Bezier values into coefficients of t³, t², t and 1. Example: a line row
	/// with a = b = c = A and d = B gives [B - A, 0, 0, A], so the coordinate runs from A at t = 0
	/// to B at t = 1.
	/// </summary>
	public static double[] CubicCoefficients(double a, double b, double c, double d)
	{
		double[] result = new double[4];
		result[0] = a * -1 + b * 3 + c * -3 + d;
		result[1] = a * 3 - b * 6 + c * 3;
		result[2] = a * -3 + b * 3;
		result[3] = a;
		return result;
	}

	public void WriteDocument(AiDocument writer, AiDocumentContext paint, string fillType, AiFormatVersion version, ValueConverter illustrator)
	{
		// Items are consumed while each is one of the eight path item types; the first other item,
		// or null, is only peeked, not read.
		IAiDocumentWriter paintGroupItem = paint.PeekNext();

		while (paintGroupItem != null)
		{
			paintGroupItem = paint.PeekNext();
			if (!(paintGroupItem is AiGraphicState) && !(paintGroupItem is AiVersionRecord) && !(paintGroupItem is CurveElement) && !(paintGroupItem is StrokeCursor) && !(paintGroupItem is LineShapeHandler) && !(paintGroupItem is MappedType20) && !(paintGroupItem is PointCursorState) && !(paintGroupItem is ShapeBoundsOperator))
			{
				break;
			}

			paintGroupItem = paint.ReadNext();
			this.children.Add(paintGroupItem);
		}

		// fillType must not be null, because ApplyOperator calls ToUpper on it.
		this.ApplyOperator(fillType);
	}

	public void WriteStyle(IAttributeSetter image)
	{
		if (!this.IsStroke())
		{
			image.GetTarget().SetAntialiasing(false);
		}

		bool isClippingMask = false;
		List<IAiDocumentWriter> paintGroupItems = this.children;
		// A ShapeBoundsOperator anywhere among the children turns the fill into a clipping-mask
		// fill.
		for (int i = paintGroupItems.Count - 1; i >= 0; i--)
		{
			IAiDocumentWriter paintGroupItem = paintGroupItems[i];
			if (paintGroupItem is ShapeBoundsOperator)
			{
				isClippingMask = true;
			}

			paintGroupItem.WriteStyle(image);
		}

		for (int i = paintGroupItems.Count - 1; i >= 0; i--)
		{
			IAiDocumentWriter paintGroupItem = paintGroupItems[i];
			this.AddElementToPath(paintGroupItem);
		}

		// A filled relative path that does not end where it began gets a closing straight segment
		// between the current point and the start point, so the crossing count sees a closed
		// outline.
		if (this.IsFill() && this.IsRelative() && this.hasStartPoint && (this.currentPoint != this.startPoint))
		{
			float x0 = this.startPoint.X;
			float y0 = this.startPoint.Y;
			this.segments.Add(new[] { x0, y0, x0, y0, x0, y0, this.currentPoint.X, this.currentPoint.Y });
		}

		this.FillShape(image, isClippingMask);
		for (int i = paintGroupItems.Count - 1; i >= 0; i--)
		{
			IAiDocumentWriter paintGroupItem = paintGroupItems[i];
			paintGroupItem.WriteStyle(image);
		}

		image.GetTarget().SetAntialiasing(true);
	}

	private void FillShape(IAttributeSetter image, bool isClippingMask)
	{
		// Only the normal fill needs coefficients, because the clipping-mask fill paints the
		// rectangle without calling IsInside. A clipping fill whose truncated bounds equal the
		// target's width and height returns before inverting or painting.
		if (this.IsFill())
		{
			if (!isClippingMask)
			{
				this.ComputeCoefficients();
			}
			else if (this.isClip)
			{
				if ((int)(this.bounds[2] - this.bounds[0]) == image.GetTarget().Width)
				{
					if ((int)(this.bounds[3] - this.bounds[1]) == image.GetTarget().Height)
					{
						return;
					}
				}
			}

			if (this.isClip)
			{
				image.GetTarget().Invert();
			}

			this.RasterizeShape(image, isClippingMask);
		}
	}

	private void RasterizeShape(IAttributeSetter image, bool doNotAntialias)
	{
		// Bounds are rounded half away from zero; for example, X from 10.5 to 20.4 gives left 11
		// and width 10.
		Rectangle rect = new Rectangle((int)Math.Round(this.bounds[0], MidpointRounding.AwayFromZero), (int)Math.Round(this.bounds[1], MidpointRounding.AwayFromZero), (int)Math.Round((double)(this.bounds[2] - this.bounds[0]), MidpointRounding.AwayFromZero), (int)Math.Round((double)(this.bounds[3] - this.bounds[1]), MidpointRounding.AwayFromZero));
		AiShapeRenderer pixels = new AiShapeRenderer(image.GetTarget().GetBounds(), image.GetTarget(), image.GetTarget(), image.GetTarget(), image.GetTarget(), image.GetTarget().GetAntialiasWidth());

		if (doNotAntialias)
		{
			// The mask fill skips a border as wide as the rounded antialias width: a width of 1.4
			// on left 10, width 10 fills x from 11 to 18.
			int antialiasDelta = (int)Math.Round(image.GetTarget().GetAntialiasWidth(), MidpointRounding.AwayFromZero);
			for (int y = rect.Top + antialiasDelta; y < rect.Height + rect.Top - antialiasDelta; ++y)
			{
				for (int x = rect.Left + antialiasDelta; x < rect.Width + rect.Left - antialiasDelta; ++x)
				{
					if (this.isClip)
					{
						image.GetTarget().MarkPixel(x, y);
					}
					else
					{
						this.PaintPixel(image, pixels, x, y, 0);
					}
				}
			}
		}
		else
		{
			int xStart = rect.Left;
			int yStart = rect.Top;
			int xEnd = rect.Width + rect.Left;
			int yEnd = rect.Height + rect.Top;
			for (int y = yStart; y < yEnd; ++y)
			{
				for (int x = xStart; x < xEnd; ++x)
				{
					// Each pixel casts a ray to just outside the nearer rectangle edge in the
					// shorter direction. Example: in x 10 to 20 and y 10 to 50, pixel (12, 30) has
					// horizontal distance 2 and vertical distance 20, so the ray goes to (9, 30).
					int distanceLeft = Math.Min(x - xStart, xEnd - x);
					int distanceTop = Math.Min(y - yStart, yEnd - y);
					int x1;
					int y1;
					if (distanceLeft > distanceTop)
					{
						x1 = x;
						y1 = (y - yStart < yEnd - y) ? yStart - 1 : yEnd + 1;
					}
					else
					{
						x1 = (x - xStart < xEnd - x) ? xStart - 1 : xEnd + 1;
						y1 = y;
					}

					if (this.IsInside(x, y, x1, y1))
					{
						if (this.isClip)
						{
							image.GetTarget().MarkPixel(x, y);
						}
						else
						{
							this.PaintPixel(image, pixels, x, y, 0);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// offset and doublePixelOffset receive the pixel's x and y. In mask overwrite mode the pixel
	/// is both marked and set; in other mask modes it is set only when MarkPixel returns false.
	/// </summary>
	private void PaintPixel(IAttributeSetter image, AiShapeRenderer fillPixels, int offset, int doublePixelOffset, byte val)
	{
		if (image.GetTarget().HasMask())
		{
			if (image.GetTarget().IsOverwriteMode())
			{
				image.GetTarget().MarkPixel(offset, doublePixelOffset);
				fillPixels.SetValue(offset, doublePixelOffset, 0);
			}
			else
			{
				if (!image.GetTarget().MarkPixel(offset, doublePixelOffset))
				{
					fillPixels.SetValue(offset, doublePixelOffset, 0);
				}
			}
		}
		else
		{
			fillPixels.SetValue(offset, doublePixelOffset, 0);
		}
	}

	/// <summary>
	/// Builds the line a·X + b·Y + d = 0 through the pixel and the ray end, then counts crossings
	/// of all segments between those two points; an odd total means inside.
	/// </summary>
	private bool IsInside(int x, int y, int x2, int y2)
	{
		int i;
		int count = 0;
		double a = y2 - y;
		double b = x - x2;
		double c = y - y2;
		double d = (x2 * c) - (y2 * b);
		double ba = Math.Abs(b);

		for (i = 0; i < this.segments.Count; ++i)
		{
			count += CountCrossings(this.xCoefficients[i], this.yCoefficients[i], x2, y2, a, b, d, c, ba);
		}

		// Both branches test parity, with the same result.
		if (this.isEvenOdd)
		{
			return (count & 1) == 1;
		}

		return (count % 2) == 1;
	}

	/// <summary>
	/// Substitutes the segment's x(t) and y(t) into the line equation and solves for t. Each root
	/// in 0 to 1 gives a curve point whose position along the ray, 0 at the ray end and 1 at the
	/// pixel, comes from X when b1 exceeds 0.1 and from Y otherwise.
	/// </summary>
	public static int CountCrossings(double[] x, double[] y, double x1, double y1, double a, double b, double d, double c, double b1)
	{
		double t;
		int retVal, i;
		double tt;
		double ttt;
		double[] ts;
		double tmp8 = a * x[0] + b * y[0];
		double tmp7 = a * x[1] + b * y[1];
		double tmp6 = a * x[2] + b * y[2];
		double tmp5 = a * x[3] + b * y[3] + d;

		ts = SolveCubic(tmp8, tmp7, tmp6, tmp5);
		retVal = 0;
		for (i = 0; i < ts.Length; ++i)
		{
			// Rounding to 14 decimals keeps roots that land just outside 0 or 1 through
			// floating-point error.
			t = Math.Round(ts[i], 14);
			if ((t < 0.0) || (t > 1.0) || double.IsNaN(t))
			{
				continue;
			}

			tt = t * t;
			ttt = tt * t;
			double x2 = x[0] * ttt + x[1] * tt + x[2] * t + x[3];
			double y2 = y[0] * ttt + y[1] * tt + y[2] * t + y[3];
			double t2;
			if (b1 > 0.1)
			{
				t2 = (x2 - x1) / b;
			}
			else
			{
				t2 = (y2 - y1) / c;
			}

			if ((t2 < 0.0) || (t2 > 1.0))
			{
				continue;
			}

			retVal++;
		}

		return retVal;
	}

	private void AddElementToPath(IAiDocumentWriter element)
	{
		// An AiVersionRecord moves the current point without adding a segment, and only this
		// branch clears isFirstPoint.
		if (element is AiVersionRecord)
		{
			AiVersionRecord moveTo = (AiVersionRecord)element;
			if (this.isFirstPoint)
			{
				this.bounds[0] = moveTo.OffsetX();
				this.bounds[1] = moveTo.OffsetY();
				this.bounds[2] = moveTo.OffsetX();
				this.bounds[3] = moveTo.OffsetY();
				this.isFirstPoint = false;
			}
			else
			{
				this.bounds[0] = Math.Min(moveTo.OffsetX(), this.bounds[0]);
				this.bounds[1] = Math.Min(moveTo.OffsetY(), this.bounds[1]);
				this.bounds[2] = Math.Max(moveTo.OffsetX(), this.bounds[2]);
				this.bounds[3] = Math.Max(moveTo.OffsetY(), this.bounds[3]);
			}

			this.UpdateCurrentPoint(moveTo.OffsetX(), moveTo.OffsetY());
			return;
		}

		if (element is AiGraphicState)
		{
			AiGraphicState lineTo = (AiGraphicState)element;
			this.bounds[0] = Math.Min(lineTo.GetCenterX(), this.bounds[0]);
			this.bounds[1] = Math.Min(lineTo.GetCenterY(), this.bounds[1]);
			this.bounds[2] = Math.Max(lineTo.GetCenterX(), this.bounds[2]);
			this.bounds[3] = Math.Max(lineTo.GetCenterY(), this.bounds[3]);
			// A straight segment is stored as a cubic whose first three points are the new point
			// and whose fourth is the previous current point.
			this.segments.Add(new float[] { lineTo.GetCenterX(), lineTo.GetCenterY(), lineTo.GetCenterX(), lineTo.GetCenterY(), lineTo.GetCenterX(), lineTo.GetCenterY(), this.currentPoint.X, this.currentPoint.Y });
			this.UpdateCurrentPoint(lineTo.GetCenterX(), lineTo.GetCenterY());
			return;
		}

		if (element is StrokeCursor && ((StrokeCursor)element).IsPositionSet())
		{
			StrokeCursor moveTo = (StrokeCursor)element;
			this.bounds[0] = Math.Min(moveTo.GetLastX(), this.bounds[0]);
			this.bounds[1] = Math.Min(moveTo.GetLastY(), this.bounds[1]);
			this.bounds[2] = Math.Max(moveTo.GetLastX(), this.bounds[2]);
			this.bounds[3] = Math.Max(moveTo.GetLastY(), this.bounds[3]);
			this.segments.Add(new float[] { moveTo.GetLastX(), moveTo.GetLastY(), moveTo.GetLastX(), moveTo.GetLastY(), moveTo.GetLastX(), moveTo.GetLastY(), this.currentPoint.X, this.currentPoint.Y });
			this.UpdateCurrentPoint(moveTo.GetLastX(), moveTo.GetLastY());
			return;
		}

		if (element is CurveElement)
		{
			CurveElement bezierCurveTo = (CurveElement)element;
			for (int i = 0; i < bezierCurveTo.GetPoints().Length; ++i)
			{
				this.bounds[0] = Math.Min(bezierCurveTo.GetPoints()[i].X, this.bounds[0]);
				this.bounds[1] = Math.Min(bezierCurveTo.GetPoints()[i].Y, this.bounds[1]);
				this.bounds[2] = Math.Max(bezierCurveTo.GetPoints()[i].X, this.bounds[2]);
				this.bounds[3] = Math.Max(bezierCurveTo.GetPoints()[i].Y, this.bounds[3]);
			}

			// The curve runs from the current point through points [2] and [1] to [0], which
			// becomes the new current point; so the element needs at least three points.
			this.segments.Add(new[] { this.currentPoint.X, this.currentPoint.Y, bezierCurveTo.GetPoints()[2].X, bezierCurveTo.GetPoints()[2].Y, bezierCurveTo.GetPoints()[1].X, bezierCurveTo.GetPoints()[1].Y, bezierCurveTo.GetPoints()[0].X, bezierCurveTo.GetPoints()[0].Y });
			this.UpdateCurrentPoint(bezierCurveTo.GetPoints()[0].X, bezierCurveTo.GetPoints()[0].Y);
			return;
		}
	}

	private void ComputeCoefficients()
	{
		for (int i = 0; i < this.segments.Count; ++i)
		{
			float[] row = this.segments[i];
			this.yCoefficients.Add(CubicCoefficients(row[1], row[3], row[5], row[7]));
			this.xCoefficients.Add(CubicCoefficients(row[0], row[2], row[4], row[6]));
		}
	}

	private void UpdateCurrentPoint(float x, float y)
	{
		if (!this.hasStartPoint)
		{
			this.startPoint = new PointF(x, y);
			this.hasStartPoint = true;
		}

		this.currentPoint = new PointF(x, y);
	}

	private void ApplyOperator(string name)
	{
		// A name containing lowercase letters sets the relative flag; the branches below match
		// only the upper-case form.
		this.SetRelative(!string.Equals(name.ToUpper(), name));

		string fillType = name.ToUpper();
		if (string.Equals(fillType, StringTable.DecodeString(2109504217)))
		{
			this.SetFill(true);
			this.SetStroke(false);
			this.SetClip(true);
			return;
		}

		if (string.Equals(fillType, StringTable.DecodeString(2109492837)))
		{
			this.SetFill(true);
			this.SetStroke(false);
			return;
		}

		if (string.Equals(fillType, StringTable.DecodeString(2109501857)))
		{
			this.SetFill(false);
			this.SetStroke(true);
			return;
		}

		if (string.Equals(fillType, StringTable.DecodeString(2109489834)))
		{
			this.SetFill(true);
			this.SetStroke(true);
			return;
		}

		// The last two branches do not return, and only the first of them clears the relative
		// flag. No branch clears flags set earlier, and an unmatched name leaves all flags
		// unchanged.
		if (string.Equals(fillType, StringTable.DecodeString(2109489721)))
		{
			this.SetFill(true);
			this.SetEvenOdd(true);
			this.SetRelative(false);
		}

		if (string.Equals(fillType, StringTable.DecodeString(2109489702)))
		{
			this.SetFill(true);
			this.SetStroke(true);
			this.SetEvenOdd(true);
		}
	}

	public void WriteLayer(CanvasContext surface, IGraphicsState brush)
	{
		// Smoothing forces clip mode, which skips the fill and stroke calls below and ends with
		// ResetClip.
		if (surface.IsSmoothing())
		{
			this.SetClip(true);
		}

		surface.SetFillFlag(this.IsClip());
		System.Drawing.Drawing2D.FillMode fillRule = this.IsEvenOdd() ? System.Drawing.Drawing2D.FillMode.Alternate : System.Drawing.Drawing2D.FillMode.Winding;
		surface.EndGroup();

		List<IAiDocumentWriter> items = this.children;
		for (int i = items.Count - 1; i >= 0; i--)
		{
			IAiDocumentWriter item = items[i];
			item.WriteLayer(surface, brush);
		}

		if (this.IsClip())
		{
			surface.ResetClip();
		}
		else
		{
			if (this.IsStroke() && this.IsFill())
			{
				surface.ClipPath(this.IsRelative(), fillRule);
			}
			else if (this.IsStroke())
			{
				surface.SetAutoClose(this.IsRelative());
			}
			else if (this.IsFill())
			{
				surface.FillPath(this.IsRelative(), fillRule);
			}

			// SetFlag runs even when neither fill nor stroke is set.
			surface.SetFlag(this.IsRelative());
		}
	}
}
