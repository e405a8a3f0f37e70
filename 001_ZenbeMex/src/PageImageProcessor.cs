/*
 * Places an image shape onto the page. ablv first looks for a PageItem and replays its text,
 * floating objects and resources under the combined transform. If there is none, and the text info
 * is not bold, it renders a single LayoutImage instead. CreatePlacement turns an image matrix into
 * a Resource with bounds, resolution, rotation and flip. ProcessPageItem sets the transform and
 * scale fields that AddText, AddFloatingObject and AddResource read, so those helpers depend on it
 * having run first, and it restores the clip rectangle it changes.
 */
using System;
using System.Linq;
using SD = System.Drawing;

internal sealed class PageImageProcessor : OperationBase2
{
	private static readonly ColorValue overlayColor = new ColorValue(0, 204, 204, 204);

	private readonly FontMetricsSource fontMetrics;

	private readonly IStyleApplier styleApplier;

	private readonly ITextInfo textInfo;

	/// <summary>
	/// Set for each page item in ProcessPageItem and read by the helpers it calls.
	/// </summary>
	private AffineMatrix transform;

	/// <summary>
	/// Holds the absolute M11 and M22 of transform, used to scale text ascent and size; the
	/// off-diagonal terms play no part.
	/// </summary>
	private float scaleX;

	private float scaleY;

	public PageImageProcessor(FontMetricsSource metricsSource, OperationContext context, IStyleApplier applier, ITextInfo info)
		: base(LayoutType.PlaceTextboxInPage, context, 1)
	{
		fontMetrics = metricsSource;
		styleApplier = applier;
		textInfo = info;
	}

	internal override void ablv()
	{
		evpw();
		// Without image data neither path can proceed, so the operation fails early.
		if (evpu().cfgg() == null)
		{
			throw new ArgumentException("Shape must contain image data.");
		}
		PageItem pageItem = FindPageItem();
		// A page item takes priority; the single-image path runs only when none is found.
		if (pageItem != null)
		{
			ProcessPageItem(pageItem);
			return;
		}
		if (!textInfo.IsBold())
		{
			LayoutImage image = FindImage();
			if (image != null)
			{
				RenderImage(image);
			}
		}
	}

	internal void RenderImage(LayoutImage image)
	{
		// There is nothing to draw when the image or its btze() bitmap is missing.
		if (image?.btze() == null)
		{
			return;
		}
		if (image.btzd())
		{
			// When btzd() is set, the image is replaced by a mask filled with the current color.
			image = CreateMaskImage(image);
		}
		Resource resource = CreatePlacement(image.btzf(), evpu().cfgh().dptz().Clone());
		// CreatePlacement returns null when the scale on either axis is under 0.1, so
		// near-degenerate images are dropped.
		if (resource == null)
		{
			return;
		}
		SD.RectangleF clip = evpu().cfgf().bebv();
		SD.RectangleF visible = SD.RectangleF.Intersect(clip, resource.cstv());
		// These are the resource bounds clamped to the page rectangle, from 0,0 to the bebr()
		// size.
		SD.RectangleF pageBounds = SD.RectangleF.FromLTRB(Math.Max(0f, resource.cstv().Left), Math.Max(0f, resource.cstv().Top), Math.Min(evpu().cfgf().bebr().Width, resource.cstv().Right), Math.Min(evpu().cfgf().bebr().Height, resource.cstv().Bottom));
		// Cropping happens only when a real clip cuts into the image. Both rectangles must be
		// non-empty, and the clip must differ from the full page. The visible part must not
		// already match the resource bounds. On flipped pages it must also differ from the clamped
		// page bounds.
		if (clip != SD.RectangleF.Empty && visible != SD.RectangleF.Empty && (clip.X != 0f || clip.Y != 0f || clip.Size != evpu().cfgf().bebr()) && !GeometryHelper.boiq(visible, resource.cstv(), AlphaLevel.GetAlmostOpaque(), false) && (!evpu().cfgf().bebx() || !GeometryHelper.boiq(visible, pageBounds, AlphaLevel.GetAlmostOpaque(), false)))
		{
			if (visible.IsEmpty)
			{
				return;
			}
			image = qeq.donp(image.btze(), resource, visible);
			// The rebuilt matrix maps the unit square onto the visible rectangle: it scales by the
			// rectangle's width and height, then moves to its corner.
			resource = new Resource(new byte[0], new AffineMatrix(visible.Size.Width, 0f, 0f, visible.Size.Height, visible.X, visible.Y), new SD.PointF(visible.X, visible.Y), new SD.SizeF(image.btze().bhul(), image.btze().bhum()), visible.Size, 0f, visible, resource.cstq(), resource.cstr(), ZenbeMex.Drawing.FlipOrientation.None);
		}
		if (image.btze() != null && textInfo.IsUnderline())
		{
			// Underline in the text info adds the fixed overlay color.
			resource.aknv(overlayColor);
		}
		resource.cstm(vdk.emom(image.btze(), false));
		evpu().cfgf().bebr(resource);
	}

	private Resource CreatePlacement(SD.SizeF size, AffineMatrix matrix)
	{
		// The lengths of the matrix's two row vectors give the placed size on each axis, whatever
		// the rotation.
		double scaleWidth = Math.Sqrt(Math.Pow(matrix.GetM11(), 2.0) + Math.Pow(matrix.GetM12(), 2.0));
		double scaleHeight = Math.Sqrt(Math.Pow(matrix.GetM21(), 2.0) + Math.Pow(matrix.GetM22(), 2.0));
		if (scaleWidth < 0.10000000149011612 || scaleHeight < 0.10000000149011612)
		{
			return null;
		}
		float width = size.Width;
		float height = size.Height;
		// Resolution is pixels per 72 units of placed size, so 400 pixels over 200 units give 144.
		// A result that rounds to 0 falls back to 72.
		int dpiX = Convert.ToInt32(width * 72f / scaleWidth);
		int dpiY = Convert.ToInt32(height * 72f / scaleHeight);
		if (dpiX == 0)
		{
			dpiX = 72;
		}
		if (dpiY == 0)
		{
			dpiY = 72;
		}
		SD.PointF[] corners = new SD.PointF[4]
		{
			new SD.PointF(0f, 0f),
			new SD.PointF(0f, height),
			new SD.PointF(width, height),
			new SD.PointF(width, 0f)
		};
		AffineMatrix unitMatrix = matrix.Clone();
		// Prepending 1/width and 1/height makes the matrix act on the unit square, so the pixel
		// corners land on the page corners of the placed image.
		unitMatrix.Scale(1f / width, 1f / height, SD.Drawing2D.MatrixOrder.Prepend);
		unitMatrix.TransformPoints(corners);
		if (evpu().cfgf().bebx())
		{
			// On flipped pages the y axis is mirrored about bebt(), the same flip used for clips
			// and text.
			AffineMatrix flipMatrix = new AffineMatrix(1f, 0f, 0f, -1f, 0f, evpu().cfgf().bebt());
			flipMatrix.TransformPoints(corners);
		}
		float minX = corners.Min((SD.PointF p) => p.X);
		float maxX = corners.Max((SD.PointF p) => p.X);
		float minY = corners.Min((SD.PointF p) => p.Y);
		float maxY = corners.Max((SD.PointF p) => p.Y);
		float boundsWidth = maxX - minX;
		float boundsHeight = maxY - minY;
		SD.PointF origin = new SD.PointF(minX, minY);
		AffineMatrix linear = new AffineMatrix(matrix.GetM11(), matrix.GetM12(), matrix.GetM21(), matrix.GetM22(), 0f, 0f);
		// Each sign comes from a diagonal term, or from the matching off-diagonal term when the
		// diagonal term is 0. Together the two signs pick one of the four FlipOrientation values.
		int signX = ((linear.GetM11() != 0f) ? Math.Sign(linear.GetM11()) : Math.Sign(linear.GetM12()));
		int signY = ((linear.GetM22() != 0f) ? Math.Sign(linear.GetM22()) : (-Math.Sign(linear.GetM21())));
		ZenbeMex.Drawing.FlipOrientation flipOrientation = ((signX >= 0) ? ((signY >= 0) ? ZenbeMex.Drawing.FlipOrientation.None : ZenbeMex.Drawing.FlipOrientation.Vertical) : ((signY >= 0) ? ZenbeMex.Drawing.FlipOrientation.Horizontal : ZenbeMex.Drawing.FlipOrientation.Both));
		// Dividing out scale and sign leaves the pure rotation, whose angle is read with Atan2 and
		// converted to degrees.
		linear.Scale(Convert.ToSingle(signX / scaleWidth), Convert.ToSingle(signY / scaleHeight), SD.Drawing2D.MatrixOrder.Prepend);
		float rotation = (float)(signX * signY) * Convert.ToSingle(Math.Atan2(linear.GetM21(), linear.GetM22()) * 180.0 / Math.PI);
		// Worked case: matrix (200,0,0,100,50,60) on a 400×200 image gives scales of 200 and 100
		// and 144 dpi on both axes. The bounds sit at (50,60) with size 200×100, with no flip and
		// rotation 0, so the origin is used. A rotated image instead centres a box of the placed
		// size inside its bounds.
		SD.PointF centroid = ((rotation == 0f) ? origin : new SD.PointF(minX + boundsWidth / 2f - (float)scaleWidth / 2f, minY + boundsHeight / 2f - (float)scaleHeight / 2f));
		return new Resource(new byte[0], matrix, centroid, size, new SD.SizeF((float)scaleWidth, (float)scaleHeight), rotation, new SD.RectangleF(origin, new SD.SizeF(boundsWidth, boundsHeight)), dpiX, dpiY, flipOrientation);
	}

	private void ProcessPageItem(PageItem item)
	{
		SD.RectangleF savedClip = evpu().cfgf().bebv();
		try
		{
			byte fillOpacity = evpu().cfgh().dpuk();
			byte strokeOpacity = evpu().cfgh().dpul();
			// With both opacities at 0 nothing would be visible; the finally block still restores
			// the clip.
			if (fillOpacity == 0 && strokeOpacity == 0)
			{
				return;
			}
			transform = evpu().cfgh().dptz().Clone();
			float[] elements = item.dnhg();
			if (elements != null)
			{
				AffineMatrix matrix = new AffineMatrix(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
				// The item's own six-element matrix is applied before the current matrix.
				transform.Multiply(matrix, SD.Drawing2D.MatrixOrder.Prepend);
			}
			bool skipText = xnt.fbic(in transform);
			scaleX = Math.Abs(transform.GetM11());
			scaleY = Math.Abs(transform.GetM22());
			// The clip becomes the item's rectangle in page space, and it is mirrored again when
			// the page is flipped.
			evpu().cfgf().bebw(transform.TransformRectangle(item.dnhh()));
			AffineMatrix flipMatrix = null;
			if (evpu().cfgf().bebx())
			{
				flipMatrix = new AffineMatrix(1f, 0f, 0f, -1f, 0f, evpu().cfgf().bebt());
				evpu().cfgf().bebw(flipMatrix.TransformRectangle(evpu().cfgf().bebv()));
			}
			foreach (LayoutNode2 node in item.dnhf().beby())
			{
				if (node is TransformedElement element)
				{
					if (!skipText)
					{
						AddText(element, flipMatrix);
					}
				}
				else if (node is FloatingObject floating)
				{
					AddFloatingObject(floating, flipMatrix);
				}
				else if (node is Resource resource && fillOpacity != 0)
				{
					AddResource(resource);
				}
			}
		}
		finally
		{
			// This guard keeps the restore of the saved clip from throwing when the context is
			// gone.
			if (evpu()?.cfgf() != null)
			{
				evpu().cfgf().bebw(savedClip);
			}
		}
	}

	private void AddText(TransformedElement element, AffineMatrix flipMatrix)
	{
		// Text whose scaled ascent is zero or negative would have no height, so it is skipped.
		if (element.GetParent().Ascent() * scaleX <= 0f)
		{
			return;
		}
		IFontMetrics metrics = fontMetrics.asus(element.GetParent(), element.GetParent().Ascent() * scaleX, element.GetParent().Style());
		SD.RectangleF bounds = element.aknw();
		float scaledWidth = bounds.Width * scaleX;
		bounds = element.aknw();
		SD.SizeF size = new SD.SizeF(scaledWidth, bounds.Height * scaleY);
		SD.PointF point = transform.TransformPoint(element.GetPosition());
		if (evpu().cfgf().bebx())
		{
			point = flipMatrix.TransformPoint(point);
		}
		ColorValue penDefinition = new ColorValue((int)evpu().cfgh().dpul(), element.GetStroke());
		// A default fill, or one where azhc() is true, becomes ColorValue.azgt instead of taking
		// the fill opacity.
		ColorValue breakDefinition = ((element.GetFill() != default(ColorValue) && !element.GetFill().azhc()) ? new ColorValue((int)evpu().cfgh().dpuk(), element.GetFill()) : ColorValue.azgt);
		TransformedElement copy = new TransformedElement(new ClusterRun(metrics.Brush(), penDefinition, breakDefinition, point, element.GetName(), size, element.GetRotation(), evpu().cfgp()), metrics, null, evpu().cfgq());
		copy.aknv(element.akny());
		copy.SetHighlighted(element.IsHighlighted());
		copy.SetScale(element.GetScale());
		evpu().cfgf().bebr(copy);
	}

	private void AddFloatingObject(FloatingObject floating, AffineMatrix flipMatrix)
	{
		DrawingShape shape = floating.eezw().CloneShape();
		ShadingEffect fill = shape.GetFill()?.eiam() as ShadingEffect;
		ShadingEffect stroke = shape.GetStroke() as ShadingEffect;
		byte strokeOpacity = evpu().cfgh().dpul();
		byte fillOpacity = evpu().cfgh().dpuk();
		// Opacity is replaced only where it differs, and the color's other channels are kept.
		if (stroke != null && stroke.cezw().azgy() != strokeOpacity)
		{
			stroke.cezw(new ColorValue(strokeOpacity, stroke.cezw()));
		}
		if (fill != null && fill.cezw().azgy() != fillOpacity)
		{
			fill.cezw(new ColorValue(fillOpacity, fill.cezw()));
		}
		// Shapes take the page item transform first and then the page flip, in that order.
		shape.ApplyTransform(transform);
		if (evpu().cfgf().bebx())
		{
			shape.ApplyTransform(flipMatrix);
		}
		evpu().cfgf().bebr(shape);
	}

	private LayoutImage CreateMaskImage(LayoutImage image)
	{
		Bitmap2 source = image.btze();
		Bitmap2 mask = new Bitmap2(source.bhul(), source.bhum(), source.bhun(), source.bhuo(), SD.Imaging.PixelFormat.Format32bppArgb);
		SD.Color color = evpu().cfgh().dpuf().azgv();
		source.efjc(source.efji(), mask, mask.efji());
		BitmapPixelBuffer pixels = null;
		try
		{
			pixels = mask.efjp();
			int pixelCount = source.bhul() * source.bhum();
			for (int i = 0; i < pixelCount; i++)
			{
				// Pixels whose red, green and blue are all 0 take the current color; every other
				// pixel becomes fully transparent, whatever its alpha was.
				if (pixels.GetRed(i) == 0 && pixels.GetBlue(i) == 0 && pixels.GetGreen(i) == 0)
				{
					pixels.SetPixel(i, color.A, color.R, color.G, color.B);
				}
				else
				{
					pixels.SetPixel(i, 0, 0, 0, 0);
				}
			}
		}
		finally
		{
			pixels?.Commit();
		}
		return new LayoutImage(image.btzf(), mask);
	}

	private void AddResource(Resource resource)
	{
		AffineMatrix matrix = resource.cstw().Clone();
		// Append applies the resource's own matrix first and the page item transform after it.
		matrix.Multiply(transform, SD.Drawing2D.MatrixOrder.Append);
		Resource placed = CreatePlacement(resource.cstt(), matrix);
		if (placed != null)
		{
			hcs.bqbs(resource, placed, evpu().cfgh().dpug());
			evpu().cfgf().bebr(placed);
		}
	}

	private PageItem FindPageItem()
	{
		// Both lookups use the key from the first entry of evpt(); when anob() yields null, the
		// result is null.
		return evpu().cfgg().anob()?.acxf(OperationBase2.evpt(this.evpt()[0]));
	}

	private LayoutImage FindImage()
	{
		return evpu().cfgg().anod().acxf(OperationBase2.evpt(this.evpt()[0]));
	}
}
