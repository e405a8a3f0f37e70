using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Ai;

internal sealed class ShadingPainter : IAiDocumentWriter
{
	/// <summary>
	/// The shading to paint.
	/// </summary>
	private LayerSourceBinding shading;

	/// <summary>
	/// Maps each of the 16 control points in row-major patch order to the x and y indices of its
	/// coordinates in the stored point list, whose order differs.
	/// </summary>
	private readonly int[] tensorVertices = {
		0, 1, 2, 3, 4, 5, 6, 7, 22, 23, 24, 25, 26, 27, 8, 9, 20, 21, 30, 31, 28, 29, 10, 11, 18, 19, 16, 17, 14, 15, 12, 13,
	};

	/// <summary>
	/// Initializes a new instance of the <see cref="ShadingPainter"/> class.
	/// </summary>
	public ShadingPainter()
	{
	}

	/// <summary>
	/// Prepares the shading from the specified tag.
	/// </summary>
	/// <param name="tag">The tag.</param>
	/// <param name="position">The position.</param>
	/// <param name="str">The string.</param>
	/// <param name="ver">The version.</param>
	/// <param name="cast">The cast.</param>
	public void WriteDocument(AiDocument tag, AiDocumentContext position, string str, AiFormatVersion ver, ValueConverter cast)
	{
		IRendererBinder[] at = tag.wlr(1);

		ElementName tr = at[0] as ElementName;
		if (tr != null)
		{
			shading = cast(tr.hid(), AiCommand.Shading) as LayerSourceBinding;
		}
	}

	/// <summary>
	/// Preparations the specified context.
	/// </summary>
	/// <param name="context">The context.</param>
	public void WriteStyle(IAttributeSetter context)
	{
	}

	/// <summary>
	/// Renders the shading with the function specified
	/// </summary>
	/// <param name="canvas">rendering canvas.</param>
	/// <param name="state">graphics state.</param>
	public void WriteLayer(CanvasContext canvas, IGraphicsState state)
	{
		if (shading == null)
		{
			return;
		}

		// Only one painter applies because a shading has a single type; unknown types draw
		// nothing.
		if (shading.GetResource() == adl.Function)
		{
			this.RasterizeFunction(canvas);
		}

		if (shading.GetResource() == adl.Axial)
		{
			this.RasterizeAxial(canvas);
		}

		if (shading.GetResource() == adl.Radial)
		{
			this.RasterizeRadial(canvas);
		}

		if (shading.GetResource() == adl.TensorProductPatchMesh)
		{
			this.RasterizeTensor(canvas);
		}
	}

	/// <summary>
	/// Rasterizes function-based (Type 1) shading
	/// </summary>
	/// <param name="canvas">rendering canvas.</param>
	private void RasterizeFunction(CanvasContext canvas)
	{
		PointWarp function = shading as PointWarp;
		canvas.GetTransform();

		// All three raster painters take one value from the shading's mask and pass it to every
		// colour lookup.
		int pos = shading.GetMask().asim();

		Size size = canvas.GetPageSize();
		int w = size.Width;
		int h = canvas.GetPageSize().Height;

		int[] array = new int[w * h];

		for (int y = 0; y < h; y++)
		{
			for (int x = 0; x < w; x++)
			{
				double[] color = function.TransformPoint((float)x, (float)y, pos);
				array[y * w + x] = ColorConverter3.ConvertColor(function.GetMask(), color);
			}
		}

		using (TransformedRasterImage rendered = new TransformedRasterImage((RasterImage)null, w, h))
		{
			rendered.SaveArgb32Pixels(new Rectangle(0, 0, w, h), array);
			canvas.DrawImage(rendered, new PointF(0, 0), new SizeF(w, h), BlendMode2.SourceCopy, false);
		}
	}

	/// <summary>
	/// Rasterizes Tensor-Product Patch Mesh (Type 7) shading
	/// </summary>
	/// <param name="canvas">rendering canvas.</param>
	private void RasterizeTensor(CanvasContext canvas)
	{
		ayo shadding = shading as ayo;

		List<float> coord;
		List<float> color;

		int w = canvas.GetPageSize().Width;
		int h = canvas.GetPageSize().Height;

		int[] array = new int[w * h];

		for (int i = 0; i < shadding.pdz().Count; i++)
		{
			coord = shadding.pdz()[i];
			color = shadding.pea()[i];

			RgbColor ctl = new RgbColor(1);
			RgbColor ctr = new RgbColor(1);
			RgbColor cbr = new RgbColor(1);
			RgbColor cbl = new RgbColor(1);

			// there are 12 colors for 4 corners, not 4 colors
			if (color.Count == 12)
			{
				ctl = new RgbColor(255, (int)ColorConverter3.ToByte(color[0]), (int)ColorConverter3.ToByte(color[1]), (int)ColorConverter3.ToByte(color[2]));
				ctr = new RgbColor(255, (int)ColorConverter3.ToByte(color[3]), (int)ColorConverter3.ToByte(color[4]), (int)ColorConverter3.ToByte(color[5]));
				cbr = new RgbColor(255, (int)ColorConverter3.ToByte(color[6]), (int)ColorConverter3.ToByte(color[7]), (int)ColorConverter3.ToByte(color[8]));
				cbl = new RgbColor(255, (int)ColorConverter3.ToByte(color[9]), (int)ColorConverter3.ToByte(color[10]), (int)ColorConverter3.ToByte(color[11]));
			}
			else if (color.Count == 4)
			{
				ctl = new RgbColor(255, (int)ColorConverter3.ToByte(color[0]), (int)ColorConverter3.ToByte(color[0]), (int)ColorConverter3.ToByte(color[0]));
				ctr = new RgbColor(255, (int)ColorConverter3.ToByte(color[1]), (int)ColorConverter3.ToByte(color[1]), (int)ColorConverter3.ToByte(color[1]));
				cbr = new RgbColor(255, (int)ColorConverter3.ToByte(color[2]), (int)ColorConverter3.ToByte(color[2]), (int)ColorConverter3.ToByte(color[2]));
				cbl = new RgbColor(255, (int)ColorConverter3.ToByte(color[3]), (int)ColorConverter3.ToByte(color[3]), (int)ColorConverter3.ToByte(color[3]));
			}

			// whole patch's coordinates
			float minX = coord[0], maxX = coord[0], minY = coord[1], maxY = coord[1];

			// computing edge coordinates
			for (int j = 2; j < coord.Count; j += 2)
			{
				float curX = coord[j], curY = coord[j + 1];
				if (curX < minX) minX = curX;
				if (curX > maxX) maxX = curX;
				if (curY < minY) minY = curY;
				if (curY > maxY) maxY = curY;
			}

			// Patches whose bounding box misses the page are skipped.
			if (maxX < 0 || minX >= w || maxY < 0 || minY >= h)
			{
				continue;
			}

			// number of steps
			float step = 1.0f / (float)(Math.Round(maxX - minX, MidpointRounding.ToEven) + Math.Round(maxY - minY, MidpointRounding.ToEven));
			if (step < 0.001f)
			{
				step = 0.001f;
			}

			// The bound is slightly above 1 so accumulated float error still reaches the patch
			// edge.
			for (float s = 0.0f; s <= 1.001f; s += step)
			{
				// precalculating Bernstein polynomial s-parameters
				float s_1 = 1.0f - s;
				float s_2 = s * s;
				float s_1_2 = s_1 * s_1;

				float[] Bs = new[]
				{
					s_1_2 * s_1, 3.0f * s * s_1_2, 3.0f * s_2 * s_1, s_2 * s
				};

				for (float t = 0.0f; t <= 1.001f; t += step)
				{
					// precalculating Bernstein polynomial t-parameters
					float t_1 = 1.0f - t;
					float t_2 = t * t;
					float t_1_2 = t_1 * t_1;

					float[] Bt = new[]
					{
						t_1_2 * t_1, 3.0f * t * t_1_2, 3.0f * t_2 * t_1, t_2 * t
					};

					// calculating sum
					float resX = 0.0f;
					float resY = 0.0f;

					for (int x = 0; x < 4; ++x)
					{
						for (int y = 0; y < 4; ++y)
						{
							int ptr = x * 4 + y;
							int x_idx = this.tensorVertices[2 * ptr];
							int y_idx = this.tensorVertices[2 * ptr + 1];
							// The point is the sum of control points weighted by the product of
							// the cubic Bernstein weights in s and t.
							float a = Bs[x] * Bt[y];
							resX += coord[x_idx] * a;
							resY += coord[y_idx] * a;
						}
					}

					RgbColor res = this.MergeColors(s, t, ctl, ctr, cbr, cbl);

					// Only samples inside the page are written; later patches overwrite earlier
					// ones at the same pixel.
					if (resX >= 0 && resY >= 0 && resX < canvas.GetPageSize().Width && resY < canvas.GetPageSize().Height)
					{
						int ptr = (int)resY * canvas.GetPageSize().Width + (int)resX;
						array[ptr] = res.ahfz();
					}
				}
			}
		}

		canvas.ResetBrush();

		// invert it, otherwise it's rendered upside-down
		canvas.SetCoordinate(1f, -1f, false);

		using (TransformedRasterImage rendered = new TransformedRasterImage((RasterImage)null, w, h))
		{
			rendered.SaveArgb32Pixels(new Rectangle(0, 0, w, h), array);
			canvas.DrawImage(rendered, new PointF(0, 0), new SizeF(w, h), BlendMode2.SourceCopy, false);
		}

		canvas.ResetMatrix();
	}

	/// <summary>
	/// Rasterizes axial (Type 2) shading
	/// </summary>
	/// <param name="canvas">rendering canvas.</param>
	private void RasterizeAxial(CanvasContext canvas)
	{
		vo shad = shading as vo;
		if (shad == null)
		{
			return;
		}

		// Each pixel is mapped back into shading space with the inverse of the canvas transform; a
		// singular transform draws nothing.
		AffineMatrix2 inv = this.GetInverseMatrix(canvas.GetTransform());
		if (inv == null)
		{
			return;
		}

		Size size = canvas.GetPageSize();
		int w = size.Width;
		int h = canvas.GetPageSize().Height;
		if (w <= 0 || h <= 0)
		{
			return;
		}

		PointF origin = canvas.GetViewOrigin();
		float originX = origin.X;
		float originY = canvas.GetViewOrigin().Y;

		int[] array = new int[w * h];
		int pos = shading.GetMask().asim();

		canvas.ResetBrush();
		try
		{
			// The identity transform makes the raster land on page pixels; the finally block
			// restores the matrix.
			canvas.SetTransform(new AffineMatrix2(1f, 0f, 0f, 1f, 0f, 0f));

			int index = 0;
			for (int y = 0; y < h; ++y)
			{
				double fy = y + originY;
				for (int x = 0; x < w; ++x)
				{
					double fx = x + originX;

					// transforming to shading function domain
					float trans_x = (float)(fx * inv.avdu() + fy * inv.avdz() + inv.aveb());
					float trans_y = (float)(fx * inv.avdx() + fy * inv.avea() + inv.avec());

					double[] color = shad.kdk(trans_x, trans_y, pos);
					// Pixels where the shading gives no colour stay 0, fully transparent.
					if (color != null)
					{
						array[index] = ColorConverter3.ConvertColor(shad.GetMask(), color);
					}

					index++;
				}
			}

			using (TransformedRasterImage rendered = new TransformedRasterImage((RasterImage)null, w, h))
			{
				rendered.SaveArgb32Pixels(new Rectangle(0, 0, w, h), array);
				canvas.DrawImage(rendered, new PointF(0, 0), new SizeF(w, h), BlendMode2.SourceCopy, false);
			}
		}
		finally
		{
			canvas.ResetMatrix();
		}
	}

	/// <summary>
	/// Rasterizes radial (Type 3) shading.
	/// </summary>
	/// <param name="canvas">rendering canvas.</param>
	private void RasterizeRadial(CanvasContext canvas)
	{
		Size ds = canvas.GetPageSize();
		int h = ds.Height;
		int w = canvas.GetPageSize().Width;

		int[] rs = new int[w * h];

		CurveAdjustment rb = shading as CurveAdjustment;
		if (rb == null)
		{
			return;
		}

		AffineMatrix2 current = canvas.GetTransform();
		// A copy of the current transform is taken before it is replaced with identity.
		AffineMatrix2 nd = new AffineMatrix2(current.avdu(), current.avdx(), current.avdz(), current.avea(), current.aveb(), current.avec());

		canvas.SetTransform(new AffineMatrix2(1f, 0f, 0f, 1f, 0f, 0f));

		int pos = shading.GetMask().asim();
		double m11 = nd.avdu();
		double m12 = nd.avdx();
		double m21 = nd.avdz();
		double m22 = nd.avea();
		double dx = nd.aveb();
		double dy = nd.avec();

		double det = (m11 * m22) - (m12 * m21);
		// A near-zero determinant means the transform cannot be inverted, so nothing is drawn.
		if (Math.Abs(det) < 1e-18)
		{
			// singular -> nothing maps
			canvas.ResetMatrix();
			return;
		}

		double d = 1d / det;
		double a11 = m22 * d;
		double a12 = -m12 * d;
		double a21 = -m21 * d;
		double a22 = m11 * d;
		double b1 = ((m21 * dy) - (m22 * dx)) * d;
		double b2 = ((m12 * dx) - (m11 * dy)) * d;

		// radial function (inner->outer circle)
		double x0 = rb.InputLevels()[0];
		double y0 = rb.InputLevels()[1];
		double r0 = rb.InputLevels()[2];
		double x1 = rb.InputLevels()[3];
		double y1 = rb.InputLevels()[4];
		double r1 = rb.InputLevels()[5];

		double t0 = rb.OutputLevels()[0];
		double t1 = rb.OutputLevels()[1];

		bool extendStart = rb.GetEnabledFlags()[0];
		bool extendEnd = rb.GetEnabledFlags()[1];

		double cdx = x1 - x0;
		double cdy = y1 - y0;
		double dr = r1 - r0;

		// a*t**2 + b*t + c == 0
		double a = (cdx * cdx) + (cdy * cdy) - (dr * dr);

		double e = t1 - t0;
		bool hasRange = Math.Abs(e) > 1e-12;

		// computing result matrix
		for (int y = 0; y < h; ++y)
		{
			for (int x = 0; x < w; ++x)
			{
				int iz = (y * w) + x;

				// Pixel centres are sampled, so pixel (0,0) maps from (0.5, 0.5).
				double px = x + 0.5;
				double py = y + 0.5;

				// get transformation matrix coordinates
				double gx = (a11 * px) + (a21 * py) + b1;
				double gy = (a12 * px) + (a22 * py) + b2;

				double trans_gx = gx - x0;
				double trans_gy = gy - y0;
				double b = -2d * ((trans_gx * cdx) + (trans_gy * cdy) + (r0 * dr));
				double c = (trans_gx * trans_gx) + (trans_gy * trans_gy) - (r0 * r0);

				double tgt;
				double root;

				if (computeHoop(a, b, c, r0, dr, out root))
				{
					// Roots within 1e-9 outside the domain snap to its ends so edge pixels are not
					// lost to rounding.
					if (root < t0 && root > t0 - 1e-09)
					{
						root = t0;
					}

					if (root > t1 && root < t1 + 1e-09)
					{
						root = t1;
					}

					// Roots outside the domain are drawn only when that side is extended, and then
					// with the end value.
					if (root < t0)
					{
						if (!extendStart)
						{
							continue;
						}

						tgt = t0;
					}
					else if (root > t1)
					{
						if (!extendEnd)
						{
							continue;
						}

						tgt = t1;
					}
					else
					{
						tgt = root;
					}
				}
				else
				{
					if (!extendStart && !extendEnd)
					{
						continue;
					}

					// With no valid root the point takes the end whose circle it lies nearer.
					if (computeCone(gx, gy, x0, y0, r0, x1, y1, r1))
					{
						if (!extendStart)
						{
							continue;
						}

						tgt = t0;
					}
					else
					{
						if (!extendEnd)
						{
							continue;
						}

						tgt = t1;
					}
				}

				double s;

				// A zero-width domain maps every pixel to the start of the colour function.
				if (!hasRange)
				{
					s = 0;
				}
				else
				{
					s = (tgt - t0) / e;
				}

				if (s < 0)
				{
					s = 0;
				}
				else if (s > 1)
				{
					s = 1;
				}

				double[] sa = rb.MapValue(s, pos);
				if (sa != null)
				{
					int argb = ColorConverter3.ConvertColor(rb.GetMask(), sa);
					rs[iz] = argb;
				}
			}
		}

		canvas.ResetBrush();

		// drawing it:
		using (TransformedRasterImage rendered = new TransformedRasterImage((RasterImage)null, canvas.GetPageSize().Width, canvas.GetPageSize().Height))
		{
			rendered.SaveArgb32Pixels(new Rectangle(0, 0, canvas.GetPageSize().Width, canvas.GetPageSize().Height), rs);
			canvas.DrawImage(rendered, new PointF(0, 0), new SizeF(canvas.GetPageSize().Width, canvas.GetPageSize().Height), BlendMode2.SourceCopy, false);
		}

		canvas.ResetMatrix();
	}

	/// <summary>
	/// Solves the quadratic equation a*t**2 + b*t + c = 0 for the circle parameter t
	/// whose radius cone1 + t * cone2 is not negative.
	/// </summary>
	/// <param name="a">
	///            quadratic equation parameter </param>
	/// <param name="b">
	///            quadratic equation parameter </param>
	/// <param name="c">
	///            quadratic equation parameter </param>
	/// <param name="cone1">start radius</param>
	/// <param name="cone2">radius delta</param>
	/// <param name="translatedTp">found parameter</param>
	private static bool computeHoop(double a, double b, double c, double cone1, double cone2, out double translatedTp)
	{
		translatedTp = 0.0;

		// When a is near zero the equation is linear: t = -c / b, rejected if it gives a negative
		// radius.
		if (System.Math.Abs(a) < 1e-15)
		{
			if (System.Math.Abs(b) < 1e-15)
			{
				return false;
			}
			double sol = -c / b;
			if (cone1 + sol * cone2 < -1e-12)
			{
				return false;
			}
			translatedTp = sol;
			return !double.IsNaN(translatedTp) && !double.IsInfinity(translatedTp);
		}

		// solving a*t^2 + b*t + c = 0
		double disc = b * b - 4.0 * a * c;

		// if discriminant is close to zero, but produces no solution - we will force it
		double scale = b * b + System.Math.Abs(4.0 * a * c) + 1.0;
		double tolerance = 1e-12 * scale;
		if (disc < 0 && disc > -tolerance)
		{
			disc = 0.0;
		}

		if (disc < 0.0)
		{
			return false;
		}

		double sqrt_disc = System.Math.Sqrt(disc);

		// stable quadratic formula
		double sgn = (b >= 0) ? 1.0 : -1.0;
		// This form avoids subtracting nearly equal numbers; for example b=-3, c=2, a=1 gives q=2,
		// roots 2 and 1.
		double q = -0.5 * (b + sgn * sqrt_disc);

		double t1, t2;

		if (System.Math.Abs(q) > 1e-15)
		{
			t1 = q / a;
			t2 = c / q;
		}
		else
		{
			// fallback
			t1 = (-b + sqrt_disc) / (2.0 * a);
			t2 = (-b - sqrt_disc) / (2.0 * a);
		}

		bool ok1 = !(double.IsNaN(t1) || double.IsInfinity(t1)) && (cone1 + t1 * cone2 >= -1e-12);
		bool ok2 = !(double.IsNaN(t2) || double.IsInfinity(t2)) && (cone1 + t2 * cone2 >= -1e-12);

		if (!ok1 && !ok2)
		{
			return false;
		}

		// When both roots give a non-negative radius the one nearer [0,1] wins.
		if (ok1 && ok2)
		{
			double d1 = DistanceToUnitInterval(t1);
			double d2 = DistanceToUnitInterval(t2);
			translatedTp = (d1 <= d2) ? t1 : t2;
		}
		else
		{
			translatedTp = ok1 ? t1 : t2;
		}

		return true;
	}

	/// <summary>
	/// Gets the distance of the parameter from the [0,1] interval.
	/// </summary>
	/// <param name="t">parameter</param>
	/// <returns>distance of the parameter from [0,1]</returns>
	private static double DistanceToUnitInterval(double t)
	{
		if (t < 0)
		{
			return -t;
		}

		if (t > 1)
		{
			return t - 1;
		}

		return 0.0;
	}

	/// <summary>
	/// Checks whether the point lies closer to the start circle than to the end circle.
	/// </summary>
	/// <returns>a boolean.</returns>
	private static bool computeCone(double px, double py, double x0, double y0, double r0, double x1, double y1, double r1)
	{
		// Compares the point's distance from each circle's rim; ties go to the start circle.
		double sxt = Math.Sqrt((px - x0) * (px - x0) + (py - y0) * (py - y0));
		double sxt1 = Math.Sqrt((px - x1) * (px - x1) + (py - y1) * (py - y1));

		double rxd = Math.Abs(sxt - r0);
		double rxd1 = Math.Abs(sxt1 - r1);

		return (rxd <= rxd1);
	}

	/// <summary>
	/// Mixes two colors in a proportion.
	/// </summary>
	/// <param name="c0">start color</param>
	/// <param name="c1">end color</param>
	/// <param name="tm">proportion rate</param>
	/// <returns>mixed color</returns>
	private RgbColor computeColor(RgbColor c0, RgbColor c1, float tm)
	{
		int a = (int)((1f - tm) * c0.ahfw() + tm * c1.ahfw());
		int a2 = (int)((1f - tm) * c0.ahfx() + tm * c1.ahfx());
		int a3 = (int)((1f - tm) * c0.ahfy() + tm * c1.ahfy());
		return new RgbColor(a, a2, a3);
	}

	/// <summary>
	/// Merges patch corner colors with bilinear interpolation
	/// </summary>
	/// <param name="s">first interpolation parameter</param>
	/// <param name="t">second interpolation parameter</param>
	/// <param name="ctl">top left corner color</param>
	/// <param name="ctr">top right corner color</param>
	/// <param name="cbr">bottom right corner color</param>
	/// <param name="cbl">bottom left corner color</param>
	/// <returns>merged color</returns>
	private RgbColor MergeColors(float s, float t, RgbColor ctl, RgbColor ctr, RgbColor cbr, RgbColor cbl)
	{
		// Corners are mixed along s on each side, then across along t, giving bilinear
		// interpolation.
		RgbColor t1 = this.computeColor(ctl, cbl, s);
		RgbColor t2 = this.computeColor(ctr, cbr, s);
		RgbColor res = this.computeColor(t1, t2, t);
		return res;
	}

	/// <summary>
	/// Computes inverse matrix for specified matrix.
	/// </summary>
	/// <param name="m">a matrix</param>
	/// <returns>inverted matrix.</returns>
	private AffineMatrix2 GetInverseMatrix(AffineMatrix2 m)
	{
		float d = m.avdu() * m.avea() - m.avdx() * m.avdz();
		// Returns null for a near-singular matrix; callers then skip drawing.
		if (Math.Abs(d) < 1e-12)
		{
			return null;
		}

		float invDet = 1.0f / d;

		float a11 = m.avea() * invDet,
		      a12 = -m.avdx() * invDet,
		      a21 = -m.avdz() * invDet,
		      a22 = m.avdu() * invDet;

		float tx = (m.avdz() * m.avec() - m.avea() * m.aveb()) * invDet;
		float ty = (m.avdx() * m.aveb() - m.avdu() * m.avec()) * invDet;

		return new AffineMatrix2(a11, a12, a21, a22, tx, ty);
	}
}
