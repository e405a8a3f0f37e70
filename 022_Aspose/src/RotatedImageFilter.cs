/*
 * Rotates decoded ARGB regions about the centre of the image and writes them into the target
 * through the Argb32PixelLoader base, using its pixel buffer when one exists and its backing
 * stream otherwise. Create keeps the source size, or enlarges the target to the rotated bounding
 * box when resizeProportionally is set. Process takes the target rectangle bounded by the forward
 * mapper, then maps each target pixel back through the inverse mapper and copies only pixels that
 * land inside the drawing area.
 */
using System;
using Aspose.PSD;

internal sealed partial class RotatedImageFilter : Argb32PixelLoader
{
	private delegate void PixelWriter(int x, int y, int argb);
	private abstract partial class RotationMapper
	{
		/// <summary>
		/// Integer halves, so width 101 gives 50. These values are the rotation centres.
		/// </summary>
		protected readonly int sourceHalfWidth;
		protected readonly int sourceHalfHeight;
		protected readonly int targetHalfWidth;
		protected readonly int targetHalfHeight;
		public abstract void MapPoint(int x, int y, out int mappedX, out int mappedY);
		protected RotationMapper(Size src, Size dst)
		{
			this.sourceHalfWidth = src.Width / 2;
			this.sourceHalfHeight = src.Height / 2;
			this.targetHalfWidth = dst.Width / 2;
			this.targetHalfHeight = dst.Height / 2;
		}
	}
	private sealed partial class ForwardRotationMapper : RotatedImageFilter.RotationMapper
	{
		private readonly double cSin;
		private readonly double cCos;
		public ForwardRotationMapper(Size src, Size dst, double angleInRadians) : base(src, dst)
		{
			this.cSin = Math.Sin(angleInRadians);
			this.cCos = Math.Cos(angleInRadians);
		}
	}
	private sealed partial class InverseRotationMapper : RotatedImageFilter.RotationMapper
	{
		private readonly double cSin;
		private readonly double cCos;
		public InverseRotationMapper(Size src, Size dst, double angleInRadians) : base(src, dst)
		{
			// The negated angle maps target points back to the source.
			this.cSin = Math.Sin(-angleInRadians);
			this.cCos = Math.Cos(-angleInRadians);
		}
	}
	private readonly RotatedImageFilter.RotationMapper transformationDirect;
	private readonly RotatedImageFilter.RotationMapper transformationReverse;
	private RotatedImageFilter(Size sourceSize, Size targetSize, double angle, int backgroundColor) : base(targetSize, backgroundColor)
	{
		// Degrees to radians, so 90 becomes π/2.
		double angleInRadians = angle * Math.PI / 180d;
		this.transformationDirect = new RotatedImageFilter.ForwardRotationMapper(sourceSize, targetSize, angleInRadians);
		this.transformationReverse = new RotatedImageFilter.InverseRotationMapper(sourceSize, targetSize, angleInRadians);
	}
	public static RotatedImageFilter Create(int width, int height, float angle, bool resizeProportionally, int backgroundColor)
	{
		Size sourceSize = new Size(width, height);
		if (resizeProportionally)
		{
			// The normalized angle is used only for sizing; both mappers get the raw angle.
			Size rotatedSize = RotatedImageFilter.GetSizeOfRotatedImage(width, height, RotatedImageFilter.NormalizeAngle(angle));
			return new RotatedImageFilter(sourceSize, rotatedSize, angle, backgroundColor);
		}
		return new RotatedImageFilter(sourceSize, sourceSize, angle, backgroundColor);
	}
	public static float NormalizeAngle(float angle)
	{
		// Brings the angle into [0, 360), so −450 becomes 270 and 725 becomes 5.
		if (angle < 0f)
		{
			while (angle < 0f)
			{
				angle += 360f;
			}
			return angle;
		}
		while (angle >= 360f)
		{
			angle -= 360f;
		}
		return angle;
	}
	public override void Process(Rectangle drawingArea, int[] packBitsBuffer, Point bufferTopLeft, Point bufferBottomRight)
	{
		int[] rows = RotatedImageFilter.GetRows(drawingArea.Width, drawingArea.Height);
		RotatedImageFilter.PixelWriter method;
		if (this.GetPixelBuffer() != null)
		{
			method = new RotatedImageFilter.PixelWriter(this.SetBufferPixel);
		}
		else
		{
			method = new RotatedImageFilter.PixelWriter(this.SetStreamPixel);
		}
		// Clipped to the target size, so pixels outside the image are never written.
		Rectangle rectangle = Rectangle.Intersect(new Rectangle(Point.Empty, this.GetSize()), this.transformationDirect.GetTransformedSmallerRectangle(drawingArea));
		for (int i = rectangle.Top; i < rectangle.Bottom; i++)
		{
			for (int j = rectangle.Left; j < rectangle.Right; j++)
			{
				int srcX;
				int srcY;
				this.transformationReverse.MapPoint(j, i, out srcX, out srcY);
				if (drawingArea.Contains(srcX, srcY))
				{
					// Source index into the row-major buffer. For an area at (10, 20) that is 50
					// wide, source point (15, 22) gives 2 × 50 + 5 = 105.
					method(j, i, packBitsBuffer[rows[srcY - drawingArea.Top] + srcX - drawingArea.Left]);
				}
			}
		}
	}
	private static float ScreenToPrints(float angle)
	{
		float num;
		// Folds the angle into [0, 90], so 300 becomes 60 and 135 becomes 45.
		if (angle <= 180f)
		{
			num = angle;
		}
		else
		{
			num = 360f - angle;
		}
		if (num > 90f)
		{
			num = 180f - num;
		}
		return num;
	}
	private static Size GetSizeOfRotatedImage(int width, int height, float angle)
	{
		angle = (float)(RotatedImageFilter.ScreenToPrints(angle) * Math.PI / 180d);
		// Bounding box. For 100×50 at 30°, the height is 50 + 43.3 = 93 and the width is 86.6 + 25
		// = 111, truncated.
		int height2 = (int)Math.Abs(width * Math.Sin(angle) + height * Math.Cos(angle));
		int width2 = (int)Math.Abs(width * Math.Cos(angle) + height * Math.Sin(angle));
		return new Size(width2, height2);
	}
	private static int[] GetRows(int scansWide, int scans)
	{
		int[] array = new int[scans];
		int num = 0;
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = num;
			num += scansWide;
		}
		return array;
	}
	private void SetStreamPixel(int x, int y, int argb)
	{
		Size size = this.GetSize();
		int index = y * size.Width + x;
		// Each pixel is 4 bytes at offset index × 4, written in the machine's byte order.
		this.GetBackingStream().Seek(index << 2, SeekOrigin.Begin);
		this.GetBackingStream().Write(BitConverter.GetBytes(argb), 0, 4);
	}
}
