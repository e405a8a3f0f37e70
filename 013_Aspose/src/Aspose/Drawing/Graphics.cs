/*
 * Exposes a drawing surface as a thin wrapper: each drawing, measuring, clipping, transform and
 * state member passes its arguments unchanged to one backend object supplied when the instance is
 * built, and returns the backend's result as is. The wrapper adds logic in only three places: the
 * Transform setter, FromImage and FromHwnd. Every piece of state, including the current clip, the
 * transform, the rendering settings and the saved states, lives in the backend, so reading a
 * property always asks the backend again. Save/Restore and BeginContainer/EndContainer hand the
 * backend's tokens straight through, so their pairing rules are those of the backend. Dispose
 * releases that backend.
 */
using System;
using Aspose.Drawing.Drawing2D;
using Aspose.Drawing.Imaging;
using Aspose.Drawing.Text;

namespace Aspose.Drawing
{
	/// <summary>
	/// Holds no state of its own besides the backend reference, so two calls in a row see exactly
	/// what the backend reports. Argument checks on nulls, empty arrays or out-of-range values are
	/// left to the backend in almost every member.
	/// </summary>
	public class Graphics : IDisposable
	{
		/// <summary>
		/// Internal, so callers outside the assembly obtain instances through FromImage or FromHwnd
		/// rather than building one. The backend is stored without a null check; a null backend
		/// would only surface as a NullReferenceException on the first member used.
		/// </summary>
		internal Graphics(global::GraphicsBackend backend)
		{
			this.backend = backend;
		}

		/// <summary>
		/// Getter and setter both go to the backend, so any rounding or rejection of the value
		/// happens there and is what the getter later reports.
		/// </summary>
		public CompositingQuality CompositingQuality
		{
			get
			{
				return this.backend.GetCompositingQuality();
			}
			set
			{
				this.backend.SetCompositingQuality(value);
			}
		}

		/// <summary>
		/// Same pattern as CompositingQuality: no caching, so the getter always reflects the
		/// backend's current mode.
		/// </summary>
		public CompositingMode CompositingMode
		{
			get
			{
				return this.backend.GetCompositingMode();
			}
			set
			{
				this.backend.SetCompositingMode(value);
			}
		}

		/// <summary>
		/// The setter replaces the clip through the backend in one step. To combine a region with
		/// the existing clip instead, use SetClip with a CombineMode, IntersectClip or ExcludeClip.
		/// </summary>
		public Region Clip
		{
			get
			{
				return this.backend.GetClip();
			}
			set
			{
				this.backend.SetClip(value);
			}
		}

		/// <summary>
		/// Read-only and computed by the backend on each access, so it changes after any clip or
		/// transform call without further action here.
		/// </summary>
		public RectangleF ClipBounds
		{
			get
			{
				return this.backend.GetClipBounds();
			}
		}

		/// <summary>
		/// Separate backend query rather than a check on ClipBounds, so the backend alone decides
		/// what counts as empty.
		/// </summary>
		public bool IsClipEmpty
		{
			get
			{
				return this.backend.IsClipEmpty();
			}
		}

		/// <summary>
		/// Answered by a separate backend call from ClipBounds; the two results are not derived
		/// from each other in this class.
		/// </summary>
		public RectangleF VisibleClipBounds
		{
			get
			{
				return this.backend.GetVisibleClipBounds();
			}
		}

		/// <summary>
		/// Read-only query forwarded like IsClipEmpty, but asked about the visible clip instead of
		/// the stored one.
		/// </summary>
		public bool IsVisibleClipEmpty
		{
			get
			{
				return this.backend.IsVisibleClipEmpty();
			}
		}

		/// <summary>
		/// Resolution is read-only here; it can only be changed by whatever backend the instance
		/// was created with.
		/// </summary>
		public float DpiX
		{
			get
			{
				return this.backend.GetDpiX();
			}
		}

		/// <summary>
		/// Vertical counterpart of DpiX, read from its own backend call, so the two values need not
		/// be equal.
		/// </summary>
		public float DpiY
		{
			get
			{
				return this.backend.GetDpiY();
			}
		}

		/// <summary>
		/// Forwarded both ways; this class does not validate the enum value before handing it on.
		/// </summary>
		public InterpolationMode InterpolationMode
		{
			get
			{
				return this.backend.GetInterpolationMode();
			}
			set
			{
				this.backend.SetInterpolationMode(value);
			}
		}

		/// <summary>
		/// Passed straight through without range checks, so a zero or negative scale reaches the
		/// backend unchanged and is handled or rejected there.
		/// </summary>
		public float PageScale
		{
			get
			{
				return this.backend.GetPageScale();
			}
			set
			{
				this.backend.SetPageScale(value);
			}
		}

		/// <summary>
		/// Forwarded without validation; the backend decides which GraphicsUnit values it accepts.
		/// </summary>
		public GraphicsUnit PageUnit
		{
			get
			{
				return this.backend.GetPageUnit();
			}
			set
			{
				this.backend.SetPageUnit(value);
			}
		}

		/// <summary>
		/// Stored only in the backend; the getter returns whatever value the backend kept.
		/// </summary>
		public PixelOffsetMode PixelOffsetMode
		{
			get
			{
				return this.backend.GetPixelOffsetMode();
			}
			set
			{
				this.backend.SetPixelOffsetMode(value);
			}
		}

		/// <summary>
		/// A Point value type, so the getter hands back the backend's value and the setter passes a
		/// value to it.
		/// </summary>
		public Point RenderingOrigin
		{
			get
			{
				return this.backend.GetRenderingOrigin();
			}
			set
			{
				this.backend.SetRenderingOrigin(value);
			}
		}

		/// <summary>
		/// Forwarded setting with no local copy; it affects drawing calls made after it is set,
		/// through the backend.
		/// </summary>
		public SmoothingMode SmoothingMode
		{
			get
			{
				return this.backend.GetSmoothingMode();
			}
			set
			{
				this.backend.SetSmoothingMode(value);
			}
		}

		/// <summary>
		/// Passed on as a raw int with no range check in this class.
		/// </summary>
		public int TextContrast
		{
			get
			{
				return this.backend.GetTextContrast();
			}
			set
			{
				this.backend.SetTextContrast(value);
			}
		}

		/// <summary>
		/// Forwarded like TextContrast; the backend alone reads it when it draws or measures text.
		/// </summary>
		public TextRenderingHint TextRenderingHint
		{
			get
			{
				return this.backend.GetTextRenderingHint();
			}
			set
			{
				this.backend.SetTextRenderingHint(value);
			}
		}

		/// <summary>
		/// Only this setter checks the new matrix; ResetTransform, TranslateTransform,
		/// ScaleTransform, RotateTransform and MultiplyTransform forward without any such test.
		/// </summary>
		public Matrix Transform
		{
			get
			{
				return this.backend.GetTransform();
			}
			set
			{
				// Rejects a matrix that CanInvert reports as not invertible before the backend
				// sees it, so the backend keeps its old transform. For example, a scale of 0 on
				// the x axis maps every point onto one line and has no inverse. A null value
				// throws NullReferenceException here, because CanInvert is called on it first.
				if (!value.CanInvert())
				{
					throw new ArgumentException();
				}
				this.backend.SetTransform(value);
			}
		}

		/// <summary>
		/// Checks run in a fixed order: the indexed-format test, then the single rejected format
		/// value, then the type test for Bitmap and for Metafile. A null image throws
		/// NullReferenceException at the first PixelFormat read.
		/// </summary>
		public static Graphics FromImage(Image image)
		{
			// Masks the format with the Indexed flag bits, so any format carrying those bits is
			// refused with ArgumentException whatever its other bits are.
			if ((image.PixelFormat & PixelFormat.Indexed) != PixelFormat.Undefined)
			{
				throw new ArgumentException(global::StringTable.Get(2013311595));
			}
			// One further specific format value is refused with OutOfMemoryException rather than
			// ArgumentException, before any type test runs.
			if (image.PixelFormat == (PixelFormat)8207)
			{
				throw new OutOfMemoryException();
			}
			// The as-cast yields null instead of throwing, so an image that is not a Bitmap moves
			// on to the Metafile test.
			Bitmap bitmap = image as Bitmap;
			if (bitmap != null)
			{
				// The Bitmap itself builds the Graphics, so the backend that all later calls reach
				// is whatever that bitmap supplies.
				return bitmap.CreateGraphics();
			}
			// Tested after Bitmap. An object that passes the Bitmap test never gets here.
			global::Aspose.Drawing.Imaging.Metafile metafile = image as global::Aspose.Drawing.Imaging.Metafile;
			if (metafile != null)
			{
				return metafile.CreateGraphics();
			}
			// Reached only for images that are neither Bitmap nor Metafile, and only after both
			// pixel-format checks have passed.
			throw new NotImplementedException(global::Diagnostics2.NotImplementedMessage(global::StringTable.Get(2013311489)));
		}

		/// <summary>
		/// Behaviour depends on the global DrawingSettings.StrictMode flag, read on each call.
		/// </summary>
		public static Graphics FromHwnd(IntPtr hwnd)
		{
			if (global::Aspose.Drawing.DrawingSettings.StrictMode)
			{
				// In strict mode the call fails at once with NotImplementedException, and nothing
				// is created.
				throw new NotImplementedException(global::Diagnostics2.NotImplementedMessage(global::StringTable.Get(2013311701)));
			}
			// Otherwise a warning is emitted through Diagnostics2.Warn. The first text argument is
			// the same StringTable entry used for the strict-mode exception message.
			global::Diagnostics2.Warn(global::StringTable.Get(2013311701), global::StringTable.Get(2013311693));
			// Returns a Graphics over a new 16 by 16 bitmap, so drawing lands in that small
			// off-screen image rather than in any window. It goes through FromImage, so the same
			// pixel-format checks run for that bitmap.
			return Graphics.FromImage(new Bitmap(16, 16));
		}

		/// <summary>
		/// The three CopyFromScreen overloads differ only in whether a CopyPixelOperation is given
		/// and whether points or separate coordinates are used. Without an operation, the backend
		/// chooses the default.
		/// </summary>
		public void CopyFromScreen(Point upperLeftSource, Point upperLeftDestination, Size blockRegionSize)
		{
			this.backend.CopyFromScreen(upperLeftSource, upperLeftDestination, blockRegionSize);
		}

		/// <summary>
		/// Coordinate form of the overload with an operation; the ints are not packed into Points
		/// here, they go to the backend as separate values.
		/// </summary>
		public void CopyFromScreen(int sourceX, int sourceY, int destinationX, int destinationY, Size blockRegionSize, CopyPixelOperation copyPixelOperation)
		{
			this.backend.CopyFromScreen(sourceX, sourceY, destinationX, destinationY, blockRegionSize, copyPixelOperation);
		}

		public void CopyFromScreen(Point upperLeftSource, Point upperLeftDestination, Size blockRegionSize, CopyPixelOperation copyPixelOperation)
		{
			this.backend.CopyFromScreen(upperLeftSource, upperLeftDestination, blockRegionSize, copyPixelOperation);
		}

		/// <summary>
		/// Releases only the backend; this class declares no finalizer, so the backend is released
		/// here only when Dispose is called. What a second call does is up to the backend.
		/// </summary>
		public void Dispose()
		{
			this.backend.Dispose();
		}

		/// <summary>
		/// Fills through the backend; whether the clip limits the fill is decided there.
		/// </summary>
		public void Clear(Color color)
		{
			this.backend.Clear(color);
		}

		/// <summary>
		/// Angles are passed on unchanged, so any normalization, such as a sweep above 360 or below
		/// zero, is done by the backend.
		/// </summary>
		public void DrawArc(Pen pen, RectangleF rect, float startAngle, float sweepAngle)
		{
			this.backend.DrawArc(pen, rect, startAngle, sweepAngle);
		}

		/// <summary>
		/// Component form of the RectangleF overload; the four values are not packed into a
		/// rectangle here.
		/// </summary>
		public void DrawArc(Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
		{
			this.backend.DrawArc(pen, x, y, width, height, startAngle, sweepAngle);
		}

		/// <summary>
		/// The four control points are value types and go to the backend in the order given, which
		/// fixes the curve's start and end points.
		/// </summary>
		public void DrawBezier(Pen pen, PointF pt1, PointF pt2, PointF pt3, PointF pt4)
		{
			this.backend.DrawBezier(pen, pt1, pt2, pt3, pt4);
		}

		/// <summary>
		/// Coordinate form of the four-point Bezier; it forwards the eight floats directly instead
		/// of building PointF values.
		/// </summary>
		public void DrawBezier(Pen pen, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
		{
			this.backend.DrawBezier(pen, x1, y1, x2, y2, x3, y3, x4, y4);
		}

		/// <summary>
		/// The array is passed as is, with no check of its length here, so a count the backend
		/// cannot use is rejected there.
		/// </summary>
		public void DrawBeziers(Pen pen, PointF[] points)
		{
			this.backend.DrawBeziers(pen, points);
		}

		/// <summary>
		/// Integer-point variant; no conversion to PointF takes place in this class.
		/// </summary>
		public void DrawBeziers(Pen pen, Point[] points)
		{
			this.backend.DrawBeziers(pen, points);
		}

		/// <summary>
		/// Argument order here is tension then fillmode, while FillClosedCurve takes fillmode then
		/// tension, so keep the two in step when editing callers.
		/// </summary>
		public void DrawClosedCurve(Pen pen, PointF[] points, float tension, FillMode fillmode)
		{
			this.backend.DrawClosedCurve(pen, points, tension, fillmode);
		}

		/// <summary>
		/// Without tension or fillmode, the backend supplies the defaults.
		/// </summary>
		public void DrawClosedCurve(Pen pen, PointF[] points)
		{
			this.backend.DrawClosedCurve(pen, points);
		}

		/// <summary>
		/// Integer-point form of the tension and fillmode overload, with the same
		/// tension-then-fillmode argument order.
		/// </summary>
		public void DrawClosedCurve(Pen pen, Point[] points, float tension, FillMode fillmode)
		{
			this.backend.DrawClosedCurve(pen, points, tension, fillmode);
		}

		/// <summary>
		/// Integer-point form without tension or fillmode; the backend supplies both defaults.
		/// </summary>
		public void DrawClosedCurve(Pen pen, Point[] points)
		{
			this.backend.DrawClosedCurve(pen, points);
		}

		/// <summary>
		/// Open curve through the points using the backend's default tension.
		/// </summary>
		public void DrawCurve(Pen pen, PointF[] points)
		{
			this.backend.DrawCurve(pen, points);
		}

		/// <summary>
		/// Integer-point open curve; the points are not converted before forwarding.
		/// </summary>
		public void DrawCurve(Pen pen, Point[] points)
		{
			this.backend.DrawCurve(pen, points);
		}

		/// <summary>
		/// Explicit tension is forwarded without a range check.
		/// </summary>
		public void DrawCurve(Pen pen, Point[] points, float tension)
		{
			this.backend.DrawCurve(pen, points, tension);
		}

		/// <summary>
		/// offset and numberOfSegments pick a part of the array. Bounds against the array length
		/// are checked, if at all, by the backend.
		/// </summary>
		public void DrawCurve(Pen pen, PointF[] points, int offset, int numberOfSegments)
		{
			this.backend.DrawCurve(pen, points, offset, numberOfSegments);
		}

		/// <summary>
		/// As the previous overload, with an explicit tension added as the last argument.
		/// </summary>
		public void DrawCurve(Pen pen, PointF[] points, int offset, int numberOfSegments, float tension)
		{
			this.backend.DrawCurve(pen, points, offset, numberOfSegments, tension);
		}

		/// <summary>
		/// The integer-point form of the offset-and-segments overload exists only with an explicit
		/// tension.
		/// </summary>
		public void DrawCurve(Pen pen, Point[] points, int offset, int numberOfSegments, float tension)
		{
			this.backend.DrawCurve(pen, points, offset, numberOfSegments, tension);
		}

		/// <summary>
		/// Floating-point points with tension but no offset, so the whole array is used.
		/// </summary>
		public void DrawCurve(Pen pen, PointF[] points, float tension)
		{
			this.backend.DrawCurve(pen, points, tension);
		}

		/// <summary>
		/// The ellipse is defined by its bounding rectangle, handed over whole.
		/// </summary>
		public void DrawEllipse(Pen pen, RectangleF rect)
		{
			this.backend.DrawEllipse(pen, rect);
		}

		/// <summary>
		/// Component form; zero or negative sizes reach the backend unchanged.
		/// </summary>
		public void DrawEllipse(Pen pen, float x, float y, float width, float height)
		{
			this.backend.DrawEllipse(pen, x, y, width, height);
		}

		/// <summary>
		/// Only a position is given, so the size comes from the icon as the backend reads it.
		/// </summary>
		public void DrawIcon(Icon icon, int x, int y)
		{
			this.backend.DrawIcon(icon, x, y);
		}

		/// <summary>
		/// Given a target rectangle, the backend fits the icon into it, which can scale it; compare
		/// DrawIconUnstretched.
		/// </summary>
		public void DrawIcon(Icon icon, Rectangle targetRect)
		{
			this.backend.DrawIcon(icon, targetRect);
		}

		/// <summary>
		/// Same target-rectangle form as DrawIcon, but routed to a separate backend method that
		/// does not stretch.
		/// </summary>
		public void DrawIconUnstretched(Icon icon, Rectangle targetRect)
		{
			this.backend.DrawIconUnstretched(icon, targetRect);
		}

		/// <summary>
		/// With both int and float x,y overloads, C# picks by argument type: DrawImage(img, 10, 20)
		/// binds here, while DrawImage(img, 10f, 20) binds to the float overload below.
		/// </summary>
		public void DrawImage(Image image, int x, int y)
		{
			this.backend.DrawImage(image, x, y);
		}

		/// <summary>
		/// Float position overload, chosen whenever either coordinate is a float.
		/// </summary>
		public void DrawImage(Image image, float x, float y)
		{
			this.backend.DrawImage(image, x, y);
		}

		/// <summary>
		/// Point form of the int position overload; the point is forwarded, not split into x and y.
		/// </summary>
		public void DrawImage(Image image, Point point)
		{
			this.backend.DrawImage(image, point);
		}

		/// <summary>
		/// Destination given as an array of points; its length is not checked here.
		/// </summary>
		public void DrawImage(Image image, Point[] destPoints)
		{
			this.backend.DrawImage(image, destPoints);
		}

		/// <summary>
		/// PointF form of the float position overload.
		/// </summary>
		public void DrawImage(Image image, PointF point)
		{
			this.backend.DrawImage(image, point);
		}

		/// <summary>
		/// Floating-point destination points; the array is forwarded unchecked, as in the Point[]
		/// form.
		/// </summary>
		public void DrawImage(Image image, PointF[] destPoints)
		{
			this.backend.DrawImage(image, destPoints);
		}

		/// <summary>
		/// Explicit size overloads let the backend scale the image to width by height.
		/// </summary>
		public void DrawImage(Image image, int x, int y, int width, int height)
		{
			this.backend.DrawImage(image, x, y, width, height);
		}

		/// <summary>
		/// Integer rectangle form of the scaled draw.
		/// </summary>
		public void DrawImage(Image image, Rectangle rect)
		{
			this.backend.DrawImage(image, rect);
		}

		/// <summary>
		/// Floating-point rectangle form of the scaled draw.
		/// </summary>
		public void DrawImage(Image image, RectangleF rect)
		{
			this.backend.DrawImage(image, rect);
		}

		/// <summary>
		/// Float component form; zero or negative sizes go to the backend unchanged.
		/// </summary>
		public void DrawImage(Image image, float x, float y, float width, float height)
		{
			this.backend.DrawImage(image, x, y, width, height);
		}

		/// <summary>
		/// srcUnit tells the backend how to read srcRect; this class does not convert between
		/// units.
		/// </summary>
		public void DrawImage(Image image, int x, int y, Rectangle srcRect, GraphicsUnit srcUnit)
		{
			this.backend.DrawImage(image, x, y, srcRect, srcUnit);
		}

		/// <summary>
		/// Float counterpart of the previous overload; srcRect is read in srcUnit by the backend.
		/// </summary>
		public void DrawImage(Image image, float x, float y, RectangleF srcRect, GraphicsUnit srcUnit)
		{
			this.backend.DrawImage(image, x, y, srcRect, srcUnit);
		}

		/// <summary>
		/// Maps a source rectangle onto destination points; neither argument is validated here.
		/// </summary>
		public void DrawImage(Image image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit)
		{
			this.backend.DrawImage(image, destPoints, srcRect, srcUnit);
		}

		/// <summary>
		/// Integer form of the source-rectangle-to-points overload.
		/// </summary>
		public void DrawImage(Image image, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit)
		{
			this.backend.DrawImage(image, destPoints, srcRect, srcUnit);
		}

		/// <summary>
		/// The ImageAttributes object is passed by reference and not checked for null in this
		/// class.
		/// </summary>
		public void DrawImage(Image image, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit, global::Aspose.Drawing.Imaging.ImageAttributes imageAttr)
		{
			this.backend.DrawImage(image, destPoints, srcRect, srcUnit, imageAttr);
		}

		/// <summary>
		/// Floating-point form of the overload with ImageAttributes.
		/// </summary>
		public void DrawImage(Image image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit, global::Aspose.Drawing.Imaging.ImageAttributes imageAttr)
		{
			this.backend.DrawImage(image, destPoints, srcRect, srcUnit, imageAttr);
		}

		/// <summary>
		/// Destination and source rectangles are separate, so the backend scales srcRect to fit
		/// destRect.
		/// </summary>
		public void DrawImage(Image image, Rectangle destRect, Rectangle srcRect, GraphicsUnit srcUnit)
		{
			this.backend.DrawImage(image, destRect, srcRect, srcUnit);
		}

		/// <summary>
		/// Source region given as four ints plus unit and attributes; they are not combined into a
		/// Rectangle here.
		/// </summary>
		public void DrawImage(Image image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit, global::Aspose.Drawing.Imaging.ImageAttributes imageAttr)
		{
			this.backend.DrawImage(image, destRect, srcX, srcY, srcWidth, srcHeight, srcUnit, imageAttr);
		}

		/// <summary>
		/// Floating-point form of the destination-and-source-rectangle overload.
		/// </summary>
		public void DrawImage(Image image, RectangleF destRect, RectangleF srcRect, GraphicsUnit srcUnit)
		{
			this.backend.DrawImage(image, destRect, srcRect, srcUnit);
		}

		/// <summary>
		/// Same source-component form as above, without ImageAttributes.
		/// </summary>
		public void DrawImage(Image image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit)
		{
			this.backend.DrawImage(image, destRect, srcX, srcY, srcWidth, srcHeight, srcUnit);
		}

		/// <summary>
		/// Float source components with an integer destination rectangle; the mix is forwarded as
		/// is.
		/// </summary>
		public void DrawImage(Image image, Rectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit)
		{
			this.backend.DrawImage(image, destRect, srcX, srcY, srcWidth, srcHeight, srcUnit);
		}

		/// <summary>
		/// Float source components with ImageAttributes; the parameter is named imageAttrs here,
		/// but it goes to the backend in the same position.
		/// </summary>
		public void DrawImage(Image image, Rectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit, global::Aspose.Drawing.Imaging.ImageAttributes imageAttrs)
		{
			this.backend.DrawImage(image, destRect, srcX, srcY, srcWidth, srcHeight, srcUnit, imageAttrs);
		}

		/// <summary>
		/// Unscaled overloads go to a separate backend method rather than to DrawImage, so the two
		/// families may size the image differently.
		/// </summary>
		public void DrawImageUnscaled(Image image, int x, int y)
		{
			this.backend.DrawImageUnscaled(image, x, y);
		}

		/// <summary>
		/// Point form of the unscaled draw.
		/// </summary>
		public void DrawImageUnscaled(Image image, Point point)
		{
			this.backend.DrawImageUnscaled(image, point);
		}

		/// <summary>
		/// The rectangle is handed to the unscaled path; how its size is used is up to that backend
		/// method.
		/// </summary>
		public void DrawImageUnscaled(Image image, Rectangle rect)
		{
			this.backend.DrawImageUnscaled(image, rect);
		}

		/// <summary>
		/// Component form of the rectangle overload above.
		/// </summary>
		public void DrawImageUnscaled(Image image, int x, int y, int width, int height)
		{
			this.backend.DrawImageUnscaled(image, x, y, width, height);
		}

		/// <summary>
		/// A separate backend method that clips to the rectangle instead of scaling the image into
		/// it.
		/// </summary>
		public void DrawImageUnscaledAndClipped(Image image, Rectangle rect)
		{
			this.backend.DrawImageUnscaledAndClipped(image, rect);
		}

		/// <summary>
		/// Point and PointF overloads of DrawLine exist side by side; argument types alone choose
		/// between them.
		/// </summary>
		public void DrawLine(Pen pen, Point pt1, Point pt2)
		{
			this.backend.DrawLine(pen, pt1, pt2);
		}

		/// <summary>
		/// Integer coordinate form of the line.
		/// </summary>
		public void DrawLine(Pen pen, int x1, int y1, int x2, int y2)
		{
			this.backend.DrawLine(pen, x1, y1, x2, y2);
		}

		/// <summary>
		/// Floating-point point form of the line.
		/// </summary>
		public void DrawLine(Pen pen, PointF pt1, PointF pt2)
		{
			this.backend.DrawLine(pen, pt1, pt2);
		}

		/// <summary>
		/// Mixed int and float arguments bind here, because C# converts the ints to float.
		/// </summary>
		public void DrawLine(Pen pen, float x1, float y1, float x2, float y2)
		{
			this.backend.DrawLine(pen, x1, y1, x2, y2);
		}

		/// <summary>
		/// Connected line segments through the array; a short or null array is handled by the
		/// backend.
		/// </summary>
		public void DrawLines(Pen pen, PointF[] points)
		{
			this.backend.DrawLines(pen, points);
		}

		/// <summary>
		/// Integer-point form of DrawLines.
		/// </summary>
		public void DrawLines(Pen pen, Point[] points)
		{
			this.backend.DrawLines(pen, points);
		}

		/// <summary>
		/// The path object is passed by reference, so changes made to it after this call do not
		/// affect this call's result.
		/// </summary>
		public void DrawPath(Pen pen, GraphicsPath path)
		{
			this.backend.DrawPath(pen, path);
		}

		/// <summary>
		/// Angles follow the same handling as DrawArc: nothing is normalized here.
		/// </summary>
		public void DrawPie(Pen pen, RectangleF rect, float startAngle, float sweepAngle)
		{
			this.backend.DrawPie(pen, rect, startAngle, sweepAngle);
		}

		/// <summary>
		/// Component form of the pie outline.
		/// </summary>
		public void DrawPie(Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
		{
			this.backend.DrawPie(pen, x, y, width, height, startAngle, sweepAngle);
		}

		/// <summary>
		/// The backend closes the polygon; the points are forwarded without a count check.
		/// </summary>
		public void DrawPolygon(Pen pen, Point[] points)
		{
			this.backend.DrawPolygon(pen, points);
		}

		/// <summary>
		/// Floating-point polygon form.
		/// </summary>
		public void DrawPolygon(Pen pen, PointF[] points)
		{
			this.backend.DrawPolygon(pen, points);
		}

		/// <summary>
		/// Integer rectangle outline; a negative width or height is forwarded as given.
		/// </summary>
		public void DrawRectangle(Pen pen, int x, int y, int width, int height)
		{
			this.backend.DrawRectangle(pen, x, y, width, height);
		}

		/// <summary>
		/// Rectangle struct form of the outline.
		/// </summary>
		public void DrawRectangle(Pen pen, Rectangle rect)
		{
			this.backend.DrawRectangle(pen, rect);
		}

		/// <summary>
		/// Float component form of the outline.
		/// </summary>
		public void DrawRectangle(Pen pen, float x, float y, float width, float height)
		{
			this.backend.DrawRectangle(pen, x, y, width, height);
		}

		/// <summary>
		/// Each rectangle in the array is drawn by the backend; an empty array reaches it
		/// unchanged.
		/// </summary>
		public void DrawRectangles(Pen pen, RectangleF[] rects)
		{
			this.backend.DrawRectangles(pen, rects);
		}

		/// <summary>
		/// Integer rectangle array form.
		/// </summary>
		public void DrawRectangles(Pen pen, Rectangle[] rects)
		{
			this.backend.DrawRectangles(pen, rects);
		}

		/// <summary>
		/// Layout-rectangle overloads let the backend wrap text inside the box; the point overloads
		/// give only a start position.
		/// </summary>
		public void DrawString(string s, Font font, Brush brush, RectangleF layoutRectangle)
		{
			this.backend.DrawString(s, font, brush, layoutRectangle);
		}

		/// <summary>
		/// Point form with no StringFormat, so the backend's default layout applies.
		/// </summary>
		public void DrawString(string s, Font font, Brush brush, PointF point)
		{
			this.backend.DrawString(s, font, brush, point);
		}

		/// <summary>
		/// Point form with an explicit StringFormat.
		/// </summary>
		public void DrawString(string s, Font font, Brush brush, PointF point, StringFormat format)
		{
			this.backend.DrawString(s, font, brush, point, format);
		}

		/// <summary>
		/// Coordinate form with a StringFormat; x and y are not packed into a PointF here.
		/// </summary>
		public void DrawString(string s, Font font, Brush brush, float x, float y, StringFormat format)
		{
			this.backend.DrawString(s, font, brush, x, y, format);
		}

		/// <summary>
		/// Coordinate form without a format, so the backend's default layout applies.
		/// </summary>
		public void DrawString(string s, Font font, Brush brush, float x, float y)
		{
			this.backend.DrawString(s, font, brush, x, y);
		}

		/// <summary>
		/// Rectangle form with a StringFormat; a null string or font is passed on for the backend
		/// to handle.
		/// </summary>
		public void DrawString(string s, Font font, Brush brush, RectangleF layoutRectangle, StringFormat format)
		{
			this.backend.DrawString(s, font, brush, layoutRectangle, format);
		}

		/// <summary>
		/// Parameter order is fillmode then tension, the reverse of DrawClosedCurve.
		/// </summary>
		public void FillClosedCurve(Brush brush, PointF[] points, FillMode fillmode, float tension)
		{
			this.backend.FillClosedCurve(brush, points, fillmode, tension);
		}

		/// <summary>
		/// Uses the backend's default fill mode and tension.
		/// </summary>
		public void FillClosedCurve(Brush brush, PointF[] points)
		{
			this.backend.FillClosedCurve(brush, points);
		}

		/// <summary>
		/// Explicit fill mode with the default tension.
		/// </summary>
		public void FillClosedCurve(Brush brush, PointF[] points, FillMode fillmode)
		{
			this.backend.FillClosedCurve(brush, points, fillmode);
		}

		/// <summary>
		/// Integer-point fill with default settings.
		/// </summary>
		public void FillClosedCurve(Brush brush, Point[] points)
		{
			this.backend.FillClosedCurve(brush, points);
		}

		/// <summary>
		/// Integer-point fill with an explicit fill mode.
		/// </summary>
		public void FillClosedCurve(Brush brush, Point[] points, FillMode fillmode)
		{
			this.backend.FillClosedCurve(brush, points, fillmode);
		}

		/// <summary>
		/// Integer-point fill with both fill mode and tension, in the fillmode-then-tension order.
		/// </summary>
		public void FillClosedCurve(Brush brush, Point[] points, FillMode fillmode, float tension)
		{
			this.backend.FillClosedCurve(brush, points, fillmode, tension);
		}

		/// <summary>
		/// Fill counterpart of DrawEllipse; the bounding rectangle is forwarded whole.
		/// </summary>
		public void FillEllipse(Brush brush, RectangleF rect)
		{
			this.backend.FillEllipse(brush, rect);
		}

		/// <summary>
		/// Component form of the filled ellipse.
		/// </summary>
		public void FillEllipse(Brush brush, float x, float y, float width, float height)
		{
			this.backend.FillEllipse(brush, x, y, width, height);
		}

		/// <summary>
		/// Fill mode comes from the path itself, since no FillMode is passed here.
		/// </summary>
		public void FillPath(Brush brush, GraphicsPath path)
		{
			this.backend.FillPath(brush, path);
		}

		/// <summary>
		/// Takes an integer Rectangle, unlike DrawPie, which takes a RectangleF.
		/// </summary>
		public void FillPie(Brush brush, Rectangle rect, float startAngle, float sweepAngle)
		{
			this.backend.FillPie(brush, rect, startAngle, sweepAngle);
		}

		/// <summary>
		/// Float components and float angles.
		/// </summary>
		public void FillPie(Brush brush, float x, float y, float width, float height, float startAngle, float sweepAngle)
		{
			this.backend.FillPie(brush, x, y, width, height, startAngle, sweepAngle);
		}

		/// <summary>
		/// All-int calls such as FillPie(b, 0, 0, 10, 10, 0, 90) bind here; one float argument
		/// moves the call to the float overload.
		/// </summary>
		public void FillPie(Brush brush, int x, int y, int width, int height, int startAngle, int sweepAngle)
		{
			this.backend.FillPie(brush, x, y, width, height, startAngle, sweepAngle);
		}

		/// <summary>
		/// Fill mode given explicitly; the other overloads leave it to the backend.
		/// </summary>
		public void FillPolygon(Brush brush, PointF[] points, FillMode fillMode)
		{
			this.backend.FillPolygon(brush, points, fillMode);
		}

		/// <summary>
		/// Floating-point polygon with the default fill mode.
		/// </summary>
		public void FillPolygon(Brush brush, PointF[] points)
		{
			this.backend.FillPolygon(brush, points);
		}

		/// <summary>
		/// Integer-point polygon with the default fill mode.
		/// </summary>
		public void FillPolygon(Brush brush, Point[] points)
		{
			this.backend.FillPolygon(brush, points);
		}

		/// <summary>
		/// Integer-point polygon with an explicit fill mode.
		/// </summary>
		public void FillPolygon(Brush brush, Point[] points, FillMode fillMode)
		{
			this.backend.FillPolygon(brush, points, fillMode);
		}

		/// <summary>
		/// Only float and RectangleF single-rectangle fills are declared in this class.
		/// </summary>
		public void FillRectangle(Brush brush, float x, float y, float width, float height)
		{
			this.backend.FillRectangle(brush, x, y, width, height);
		}

		/// <summary>
		/// RectangleF form of the single-rectangle fill.
		/// </summary>
		public void FillRectangle(Brush brush, RectangleF rect)
		{
			this.backend.FillRectangle(brush, rect);
		}

		/// <summary>
		/// Fills every rectangle in the array through one backend call.
		/// </summary>
		public void FillRectangles(Brush brush, Rectangle[] rects)
		{
			this.backend.FillRectangles(brush, rects);
		}

		/// <summary>
		/// Floating-point rectangle array form.
		/// </summary>
		public void FillRectangles(Brush brush, RectangleF[] rects)
		{
			this.backend.FillRectangles(brush, rects);
		}

		/// <summary>
		/// The region is forwarded by reference and not checked for null here.
		/// </summary>
		public void FillRegion(Brush brush, Region region)
		{
			this.backend.FillRegion(brush, region);
		}

		/// <summary>
		/// No intention is given here, so the backend's default flush behaviour applies.
		/// </summary>
		public void Flush()
		{
			this.backend.Flush();
		}

		/// <summary>
		/// The intention value is passed through without validation.
		/// </summary>
		public void Flush(FlushIntention intention)
		{
			this.backend.Flush(intention);
		}

		/// <summary>
		/// Returns the backend's size unchanged. The overloads differ only in layout limits and
		/// format.
		/// </summary>
		public SizeF MeasureString(string text, Font font)
		{
			return this.backend.MeasureString(text, font);
		}

		/// <summary>
		/// layoutArea bounds the layout, so wrapping can change the measured size.
		/// </summary>
		public SizeF MeasureString(string text, Font font, SizeF layoutArea)
		{
			return this.backend.MeasureString(text, font, layoutArea);
		}

		/// <summary>
		/// An int width limits wrapping; the height is left to the backend.
		/// </summary>
		public SizeF MeasureString(string text, Font font, int width)
		{
			return this.backend.MeasureString(text, font, width);
		}

		/// <summary>
		/// Origin form: a start point with no bounding area.
		/// </summary>
		public SizeF MeasureString(string text, Font font, PointF origin, StringFormat stringFormat)
		{
			return this.backend.MeasureString(text, font, origin, stringFormat);
		}

		/// <summary>
		/// Width limit combined with a StringFormat.
		/// </summary>
		public SizeF MeasureString(string text, Font font, int width, StringFormat format)
		{
			return this.backend.MeasureString(text, font, width, format);
		}

		/// <summary>
		/// Layout area combined with a StringFormat.
		/// </summary>
		public SizeF MeasureString(string text, Font font, SizeF layoutArea, StringFormat stringFormat)
		{
			return this.backend.MeasureString(text, font, layoutArea, stringFormat);
		}

		/// <summary>
		/// C# requires the backend to assign both out values before it returns normally, so callers
		/// always receive counts after a call that does not throw.
		/// </summary>
		public SizeF MeasureString(string text, Font font, SizeF layoutArea, StringFormat stringFormat, out int charactersFitted, out int linesFilled)
		{
			return this.backend.MeasureString(text, font, layoutArea, stringFormat, out charactersFitted, out linesFilled);
		}

		/// <summary>
		/// Returns the backend's array as is; this class does not check how many ranges the format
		/// defines.
		/// </summary>
		public Region[] MeasureCharacterRanges(string text, Font font, RectangleF layoutRect, StringFormat stringFormat)
		{
			return this.backend.MeasureCharacterRanges(text, font, layoutRect, stringFormat);
		}

		/// <summary>
		/// Bypasses the invertibility check of the Transform setter, as does every transform method
		/// below.
		/// </summary>
		public void ResetTransform()
		{
			this.backend.ResetTransform();
		}

		/// <summary>
		/// The method returns nothing, so converted coordinates can only come back written into the
		/// pts array itself.
		/// </summary>
		public void TransformPoints(CoordinateSpace destSpace, CoordinateSpace srcSpace, PointF[] pts)
		{
			this.backend.TransformPoints(destSpace, srcSpace, pts);
		}

		/// <summary>
		/// Integer-point form; any rounding of the converted values happens in the backend.
		/// </summary>
		public void TransformPoints(CoordinateSpace destSpace, CoordinateSpace srcSpace, Point[] pts)
		{
			this.backend.TransformPoints(destSpace, srcSpace, pts);
		}

		/// <summary>
		/// Shifts the clip by whole units. The float overload below is picked for float arguments.
		/// </summary>
		public void TranslateClip(int dx, int dy)
		{
			this.backend.TranslateClip(dx, dy);
		}

		/// <summary>
		/// Float offset form of TranslateClip.
		/// </summary>
		public void TranslateClip(float dx, float dy)
		{
			this.backend.TranslateClip(dx, dy);
		}

		/// <summary>
		/// Without a MatrixOrder, the backend chooses the default order.
		/// </summary>
		public void TranslateTransform(float dx, float dy)
		{
			this.backend.TranslateTransform(dx, dy);
		}

		/// <summary>
		/// Explicit order changes whether the translation is applied before or after the current
		/// transform.
		/// </summary>
		public void TranslateTransform(float dx, float dy, MatrixOrder order)
		{
			this.backend.TranslateTransform(dx, dy, order);
		}

		/// <summary>
		/// Scale factors of zero go through without the invertibility check that the Transform
		/// setter makes.
		/// </summary>
		public void ScaleTransform(float sx, float sy)
		{
			this.backend.ScaleTransform(sx, sy);
		}

		/// <summary>
		/// Scale with an explicit MatrixOrder.
		/// </summary>
		public void ScaleTransform(float sx, float sy, MatrixOrder order)
		{
			this.backend.ScaleTransform(sx, sy, order);
		}

		/// <summary>
		/// The angle is forwarded in whatever unit the backend expects.
		/// </summary>
		public void RotateTransform(float angle)
		{
			this.backend.RotateTransform(angle);
		}

		/// <summary>
		/// Rotation with an explicit MatrixOrder.
		/// </summary>
		public void RotateTransform(float angle, MatrixOrder order)
		{
			this.backend.RotateTransform(angle, order);
		}

		/// <summary>
		/// A singular matrix is forwarded unchecked, unlike assignment to Transform.
		/// </summary>
		public void MultiplyTransform(Matrix matrix)
		{
			this.backend.MultiplyTransform(matrix);
		}

		/// <summary>
		/// Multiplication with an explicit MatrixOrder; the matrix is not tested for invertibility
		/// here either.
		/// </summary>
		public void MultiplyTransform(Matrix matrix, MatrixOrder order)
		{
			this.backend.MultiplyTransform(matrix, order);
		}

		/// <summary>
		/// The other Graphics wrapper itself is handed on, not its backend, so the backend must
		/// read that object's clip.
		/// </summary>
		public void SetClip(Graphics g)
		{
			this.backend.SetClip(g);
		}

		/// <summary>
		/// Same source-Graphics form with an explicit combine mode.
		/// </summary>
		public void SetClip(Graphics g, CombineMode combineMode)
		{
			this.backend.SetClip(g, combineMode);
		}

		/// <summary>
		/// Replaces the clip with the rectangle; the CombineMode overloads combine it with the
		/// current clip instead.
		/// </summary>
		public void SetClip(Rectangle rect)
		{
			this.backend.SetClip(rect);
		}

		/// <summary>
		/// Integer rectangle combined with the current clip by combineMode.
		/// </summary>
		public void SetClip(Rectangle rect, CombineMode combineMode)
		{
			this.backend.SetClip(rect, combineMode);
		}

		/// <summary>
		/// Floating-point rectangle replacement form.
		/// </summary>
		public void SetClip(RectangleF rect)
		{
			this.backend.SetClip(rect);
		}

		/// <summary>
		/// Floating-point rectangle combined by combineMode.
		/// </summary>
		public void SetClip(RectangleF rect, CombineMode combineMode)
		{
			this.backend.SetClip(rect, combineMode);
		}

		/// <summary>
		/// Uses the path's shape as the new clip.
		/// </summary>
		public void SetClip(GraphicsPath path)
		{
			this.backend.SetClip(path);
		}

		/// <summary>
		/// Path combined with the current clip by combineMode.
		/// </summary>
		public void SetClip(GraphicsPath path, CombineMode combineMode)
		{
			this.backend.SetClip(path, combineMode);
		}

		/// <summary>
		/// The region form takes only the CombineMode variant; the Clip setter covers plain
		/// replacement.
		/// </summary>
		public void SetClip(Region region, CombineMode combineMode)
		{
			this.backend.SetClip(region, combineMode);
		}

		/// <summary>
		/// The handle comes from the backend and should be returned through ReleaseHdc on this same
		/// instance.
		/// </summary>
		public IntPtr GetHdc()
		{
			return this.backend.GetHdc();
		}

		/// <summary>
		/// The backend decides which colors the surface can represent.
		/// </summary>
		public Color GetNearestColor(Color color)
		{
			return this.backend.GetNearestColor(color);
		}

		/// <summary>
		/// Narrows the current clip to its overlap with the region.
		/// </summary>
		public void IntersectClip(Region region)
		{
			this.backend.IntersectClip(region);
		}

		/// <summary>
		/// Integer rectangle form of IntersectClip.
		/// </summary>
		public void IntersectClip(Rectangle rect)
		{
			this.backend.IntersectClip(rect);
		}

		/// <summary>
		/// Floating-point rectangle form of IntersectClip.
		/// </summary>
		public void IntersectClip(RectangleF rect)
		{
			this.backend.IntersectClip(rect);
		}

		/// <summary>
		/// int and float overloads are chosen by argument type as with DrawImage; each goes to its
		/// own backend overload.
		/// </summary>
		public bool IsVisible(int x, int y)
		{
			return this.backend.IsVisible(x, y);
		}

		/// <summary>
		/// Point form of the single-point test.
		/// </summary>
		public bool IsVisible(Point point)
		{
			return this.backend.IsVisible(point);
		}

		/// <summary>
		/// Float coordinate form of the single-point test.
		/// </summary>
		public bool IsVisible(float x, float y)
		{
			return this.backend.IsVisible(x, y);
		}

		/// <summary>
		/// PointF form of the single-point test.
		/// </summary>
		public bool IsVisible(PointF point)
		{
			return this.backend.IsVisible(point);
		}

		/// <summary>
		/// Rectangle tests take four values or a rectangle struct; all of them forward unchanged.
		/// </summary>
		public bool IsVisible(int x, int y, int width, int height)
		{
			return this.backend.IsVisible(x, y, width, height);
		}

		/// <summary>
		/// Integer rectangle struct form.
		/// </summary>
		public bool IsVisible(Rectangle rect)
		{
			return this.backend.IsVisible(rect);
		}

		/// <summary>
		/// Float component rectangle form.
		/// </summary>
		public bool IsVisible(float x, float y, float width, float height)
		{
			return this.backend.IsVisible(x, y, width, height);
		}

		/// <summary>
		/// RectangleF form of the rectangle test.
		/// </summary>
		public bool IsVisible(RectangleF rect)
		{
			return this.backend.IsVisible(rect);
		}

		/// <summary>
		/// Hands back the handle obtained from GetHdc.
		/// </summary>
		public void ReleaseHdc(IntPtr hdc)
		{
			this.backend.ReleaseHdc(hdc);
		}

		/// <summary>
		/// Release without a handle; the backend decides which handle it frees.
		/// </summary>
		public void ReleaseHdc()
		{
			this.backend.ReleaseHdc();
		}

		/// <summary>
		/// The token holds no data in this class; only the backend that issued it can interpret it.
		/// </summary>
		public GraphicsState Save()
		{
			return this.backend.Save();
		}

		/// <summary>
		/// The token goes to this instance's backend; one saved by another Graphics reaches a
		/// backend that did not issue it.
		/// </summary>
		public void Restore(GraphicsState gstate)
		{
			this.backend.Restore(gstate);
		}

		/// <summary>
		/// Clears the clip through the backend; no value is kept here.
		/// </summary>
		public void ResetClip()
		{
			this.backend.ResetClip();
		}

		/// <summary>
		/// Pairs with EndContainer in the same way Save pairs with Restore; nesting order is
		/// enforced, if at all, by the backend.
		/// </summary>
		public GraphicsContainer BeginContainer()
		{
			return this.backend.BeginContainer();
		}

		/// <summary>
		/// Maps srcrect in the given unit onto dstrect for drawing done inside the container.
		/// </summary>
		public GraphicsContainer BeginContainer(Rectangle dstrect, Rectangle srcrect, GraphicsUnit unit)
		{
			return this.backend.BeginContainer(dstrect, srcrect, unit);
		}

		/// <summary>
		/// Floating-point form of the mapped container.
		/// </summary>
		public GraphicsContainer BeginContainer(RectangleF dstrect, RectangleF srcrect, GraphicsUnit unit)
		{
			return this.backend.BeginContainer(dstrect, srcrect, unit);
		}

		/// <summary>
		/// The token must come from BeginContainer on this same instance for the backend to
		/// recognise it.
		/// </summary>
		public void EndContainer(GraphicsContainer container)
		{
			this.backend.EndContainer(container);
		}

		/// <summary>
		/// Removes the region's area from the current clip.
		/// </summary>
		public void ExcludeClip(Region region)
		{
			this.backend.ExcludeClip(region);
		}

		/// <summary>
		/// Rectangle form of ExcludeClip.
		/// </summary>
		public void ExcludeClip(Rectangle rect)
		{
			this.backend.ExcludeClip(rect);
		}

		/// <summary>
		/// All EnumerateMetafile overloads forward unchanged. The backend walks the records and
		/// calls the callback, passing callbackData through as an opaque pointer.
		/// </summary>
		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, PointF destPoint, Graphics.EnumerateMetafileProc callback, IntPtr callbackData, global::Aspose.Drawing.Imaging.ImageAttributes imageAttr)
		{
			this.backend.EnumerateMetafile(metafile, destPoint, callback, callbackData, imageAttr);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, PointF destPoint, Graphics.EnumerateMetafileProc callback, IntPtr callbackData)
		{
			this.backend.EnumerateMetafile(metafile, destPoint, callback, callbackData);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, PointF[] destPoints, Graphics.EnumerateMetafileProc callback)
		{
			this.backend.EnumerateMetafile(metafile, destPoints, callback);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, Point destPoint, Graphics.EnumerateMetafileProc callback)
		{
			this.backend.EnumerateMetafile(metafile, destPoint, callback);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, Point destPoint, Graphics.EnumerateMetafileProc callback, IntPtr callbackData)
		{
			this.backend.EnumerateMetafile(metafile, destPoint, callback, callbackData);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, Point destPoint, Graphics.EnumerateMetafileProc callback, IntPtr callbackData, global::Aspose.Drawing.Imaging.ImageAttributes imageAttr)
		{
			this.backend.EnumerateMetafile(metafile, destPoint, callback, callbackData, imageAttr);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, RectangleF destRect, Graphics.EnumerateMetafileProc callback)
		{
			this.backend.EnumerateMetafile(metafile, destRect, callback);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, RectangleF destRect, Graphics.EnumerateMetafileProc callback, IntPtr callbackData)
		{
			this.backend.EnumerateMetafile(metafile, destRect, callback, callbackData);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, RectangleF destRect, Graphics.EnumerateMetafileProc callback, IntPtr callbackData, global::Aspose.Drawing.Imaging.ImageAttributes imageAttr)
		{
			this.backend.EnumerateMetafile(metafile, destRect, callback, callbackData, imageAttr);
		}

		/// <summary>
		/// The overloads vary by destination shape (point, points, or rectangle), by an optional
		/// source rectangle with its unit, and by optional callbackData and ImageAttributes.
		/// </summary>
		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, Rectangle destRect, Graphics.EnumerateMetafileProc callback)
		{
			this.backend.EnumerateMetafile(metafile, destRect, callback);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, PointF destPoint, Graphics.EnumerateMetafileProc callback)
		{
			this.backend.EnumerateMetafile(metafile, destPoint, callback);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, PointF[] destPoints, Graphics.EnumerateMetafileProc callback, IntPtr callbackData)
		{
			this.backend.EnumerateMetafile(metafile, destPoints, callback, callbackData);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, Point[] destPoints, Graphics.EnumerateMetafileProc callback, IntPtr callbackData)
		{
			this.backend.EnumerateMetafile(metafile, destPoints, callback, callbackData);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, Point[] destPoints, Graphics.EnumerateMetafileProc callback)
		{
			this.backend.EnumerateMetafile(metafile, destPoints, callback);
		}

		/// <summary>
		/// Overloads with a source rectangle carry the unit so the backend can interpret srcRect.
		/// The parameter is called unit in some overloads and srcUnit in others, but it is the same
		/// argument.
		/// </summary>
		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, Point[] destPoints, Rectangle srcRect, GraphicsUnit unit, Graphics.EnumerateMetafileProc callback, IntPtr callbackData, global::Aspose.Drawing.Imaging.ImageAttributes imageAttr)
		{
			this.backend.EnumerateMetafile(metafile, destPoints, srcRect, unit, callback, callbackData, imageAttr);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback, IntPtr callbackData)
		{
			this.backend.EnumerateMetafile(metafile, destPoints, srcRect, srcUnit, callback, callbackData);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback)
		{
			this.backend.EnumerateMetafile(metafile, destPoints, srcRect, srcUnit, callback);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, PointF[] destPoints, RectangleF srcRect, GraphicsUnit unit, Graphics.EnumerateMetafileProc callback, IntPtr callbackData, global::Aspose.Drawing.Imaging.ImageAttributes imageAttr)
		{
			this.backend.EnumerateMetafile(metafile, destPoints, srcRect, unit, callback, callbackData, imageAttr);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback, IntPtr callbackData)
		{
			this.backend.EnumerateMetafile(metafile, destPoints, srcRect, srcUnit, callback, callbackData);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback)
		{
			this.backend.EnumerateMetafile(metafile, destPoints, srcRect, srcUnit, callback);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, Rectangle destRect, Rectangle srcRect, GraphicsUnit unit, Graphics.EnumerateMetafileProc callback, IntPtr callbackData, global::Aspose.Drawing.Imaging.ImageAttributes imageAttr)
		{
			this.backend.EnumerateMetafile(metafile, destRect, srcRect, unit, callback, callbackData, imageAttr);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, Rectangle destRect, Rectangle srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback, IntPtr callbackData)
		{
			this.backend.EnumerateMetafile(metafile, destRect, srcRect, srcUnit, callback, callbackData);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, Rectangle destRect, Rectangle srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback)
		{
			this.backend.EnumerateMetafile(metafile, destRect, srcRect, srcUnit, callback);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, PointF[] destPoints, Graphics.EnumerateMetafileProc callback, IntPtr callbackData, global::Aspose.Drawing.Imaging.ImageAttributes imageAttr)
		{
			this.backend.EnumerateMetafile(metafile, destPoints, callback, callbackData, imageAttr);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, RectangleF destRect, RectangleF srcRect, GraphicsUnit unit, Graphics.EnumerateMetafileProc callback, IntPtr callbackData, global::Aspose.Drawing.Imaging.ImageAttributes imageAttr)
		{
			this.backend.EnumerateMetafile(metafile, destRect, srcRect, unit, callback, callbackData, imageAttr);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, RectangleF destRect, RectangleF srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback)
		{
			this.backend.EnumerateMetafile(metafile, destRect, srcRect, srcUnit, callback);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, Point destPoint, Rectangle srcRect, GraphicsUnit unit, Graphics.EnumerateMetafileProc callback, IntPtr callbackData, global::Aspose.Drawing.Imaging.ImageAttributes imageAttr)
		{
			this.backend.EnumerateMetafile(metafile, destPoint, srcRect, unit, callback, callbackData, imageAttr);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, Point destPoint, Rectangle srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback, IntPtr callbackData)
		{
			this.backend.EnumerateMetafile(metafile, destPoint, srcRect, srcUnit, callback, callbackData);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, Point destPoint, Rectangle srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback)
		{
			this.backend.EnumerateMetafile(metafile, destPoint, srcRect, srcUnit, callback);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, Rectangle destRect, Graphics.EnumerateMetafileProc callback, IntPtr callbackData)
		{
			this.backend.EnumerateMetafile(metafile, destRect, callback, callbackData);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, PointF destPoint, RectangleF srcRect, GraphicsUnit unit, Graphics.EnumerateMetafileProc callback, IntPtr callbackData, global::Aspose.Drawing.Imaging.ImageAttributes imageAttr)
		{
			this.backend.EnumerateMetafile(metafile, destPoint, srcRect, unit, callback, callbackData, imageAttr);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, PointF destPoint, RectangleF srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback, IntPtr callbackData)
		{
			this.backend.EnumerateMetafile(metafile, destPoint, srcRect, srcUnit, callback, callbackData);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, PointF destPoint, RectangleF srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback)
		{
			this.backend.EnumerateMetafile(metafile, destPoint, srcRect, srcUnit, callback);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, Point[] destPoints, Graphics.EnumerateMetafileProc callback, IntPtr callbackData, global::Aspose.Drawing.Imaging.ImageAttributes imageAttr)
		{
			this.backend.EnumerateMetafile(metafile, destPoints, callback, callbackData, imageAttr);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, RectangleF destRect, RectangleF srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback, IntPtr callbackData)
		{
			this.backend.EnumerateMetafile(metafile, destRect, srcRect, srcUnit, callback, callbackData);
		}

		public void EnumerateMetafile(global::Aspose.Drawing.Imaging.Metafile metafile, Rectangle destRect, Graphics.EnumerateMetafileProc callback, IntPtr callbackData, global::Aspose.Drawing.Imaging.ImageAttributes imageAttr)
		{
			this.backend.EnumerateMetafile(metafile, destRect, callback, callbackData, imageAttr);
		}

		/// <summary>
		/// The byte array is forwarded by reference; its length and contents are not checked here.
		/// </summary>
		public void AddMetafileComment(byte[] data)
		{
			this.backend.AddMetafileComment(data);
		}

		/// <summary>
		/// Readonly and set only in the constructor, so an instance stays bound to one backend for
		/// its whole life, even after Dispose.
		/// </summary>
		private readonly global::GraphicsBackend backend;

		public delegate bool DrawImageAbort(IntPtr callbackdata);

		/// <summary>
		/// The callback receives each record's type, flags, size and a data pointer, plus a
		/// PlayRecordCallback. Its bool result is returned to the backend's enumeration loop.
		/// </summary>
		public delegate bool EnumerateMetafileProc(EmfPlusRecordType recordType, int flags, int dataSize, IntPtr data, PlayRecordCallback callbackData);
	}
}
