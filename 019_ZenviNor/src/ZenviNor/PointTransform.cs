/*
 * Maps a single point through the same rotate, flip or crop that an image operation applies,
 * rather than changing pixels. The caller sets the base point, invokes Rotate or Crop, then reads
 * GetResultPoint; only those calls write the result. Rotations and flips turn about the
 * constructor's pivot (h, v), using dx = x − h and dy = y − v. RotateFlipPoint is a separate
 * static helper that builds a corner offset from the image size.
 */
using System;
using System.Text;
using ZenviNor.CadExceptions;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Decompress;
using ZenviNor.FileFormats.Cad.CadObjects.HatchPatern;
using ZenviNor.FileFormats.Cad.CadObjects.SolidFill;
using ZenviNor.FileFormats.Cad.FileFormats.Webcgm.Utils;
namespace ZenviNor
{
	internal sealed class PointTransform : ImageOperation2
	{
		/// <summary>
		/// The pivot X (h) and Y (v) are shared by every rotation and flip and are fixed at
		/// construction.
		/// </summary>
		private float horizontalReflectionPoint;
		private float verticalReflectionPoint;
		private PointF basePoint;
		private PointF resultPoint;
		public PointTransform(float horReflPoint, float verReflPoint)
		{
			horizontalReflectionPoint = horReflPoint;
			verticalReflectionPoint = verReflPoint;
		}
		public PointF GetBasePoint()
		{
			return this.basePoint;
		}
		public void SetBasePoint(PointF value)
		{
			basePoint = value;
		}
		public PointF GetResultPoint()
		{
			return this.resultPoint;
		}
		private void SetResultPoint(PointF value)
		{
			resultPoint = value;
		}
		/// <summary>
		/// Returns a point built from width and height for each enum value, with height appearing
		/// in X for the 90-degree cases. Example: width 100 and height 50 with Rotate90FlipNone
		/// give (50, 0), and Rotate270FlipNone gives (0, 100). Unknown values throw
		/// ArgumentException.
		/// </summary>
		public static Point RotateFlipPoint(int width, int height, RotateFlipType rotateFlipType)
		{
			switch (rotateFlipType)
			{
			case RotateFlipType.RotateNoneFlipNone:
				return new Point(0, 0);
			case RotateFlipType.Rotate90FlipNone:
				return new Point(height, 0);
			case RotateFlipType.Rotate180FlipNone:
				return new Point(width, height);
			case RotateFlipType.Rotate270FlipNone:
				return new Point(0, width);
			case RotateFlipType.RotateNoneFlipX:
				return new Point(width, 0);
			case RotateFlipType.Rotate90FlipX:
				return new Point(0, 0);
			case RotateFlipType.Rotate180FlipX:
				return new Point(0, height);
			case RotateFlipType.Rotate270FlipX:
				return new Point(height, width);
			case RotateFlipType.RotateNoneFlipY:
				return new Point(0, height);
			case RotateFlipType.Rotate90FlipY:
				return new Point(height, width);
			case RotateFlipType.Rotate180FlipY:
				return new Point(width, 0);
			case RotateFlipType.Rotate270FlipY:
				return new Point(0, 0);
			case RotateFlipType.RotateNoneFlipXY:
				return new Point(width, height);
			case RotateFlipType.Rotate90FlipXY:
				return new Point(0, width);
			case RotateFlipType.Rotate180FlipXY:
				return new Point(0, 0);
			case RotateFlipType.Rotate270FlipXY:
				return new Point(height, 0);
			default:
				throw new ArgumentException(ResourceStrings2.GetString(-923745659));
			}
		}
		/// <summary>
		/// Each helper serves two enum names. RotateNoneFlipNone and Rotate180FlipXY copy the base
		/// point unchanged. Unknown values throw ImageException and leave the previous result in
		/// place.
		/// </summary>
		public void Rotate(RotateFlipType rotateFlipType)
		{
			switch (rotateFlipType)
			{
			case RotateFlipType.Rotate90FlipNone:
			case RotateFlipType.Rotate270FlipXY:
				ApplyRotate90(GetBasePoint());
				return;
			case RotateFlipType.Rotate180FlipNone:
			case RotateFlipType.RotateNoneFlipXY:
				ApplyRotate180(GetBasePoint());
				return;
			case RotateFlipType.Rotate270FlipNone:
			case RotateFlipType.Rotate90FlipXY:
				ApplyRotate270(GetBasePoint());
				return;
			case RotateFlipType.RotateNoneFlipX:
			case RotateFlipType.Rotate180FlipY:
				ApplyFlipX(GetBasePoint());
				return;
			case RotateFlipType.Rotate180FlipX:
			case RotateFlipType.RotateNoneFlipY:
				ApplyFlipY(GetBasePoint());
				return;
			case RotateFlipType.Rotate270FlipX:
			case RotateFlipType.Rotate90FlipY:
				ApplyRotate270FlipX(GetBasePoint());
				return;
			case RotateFlipType.Rotate90FlipX:
			case RotateFlipType.Rotate270FlipY:
				ApplyRotate90FlipX(GetBasePoint());
				return;
			case RotateFlipType.RotateNoneFlipNone:
			case RotateFlipType.Rotate180FlipXY:
				SetResultPoint(GetBasePoint());
				return;
			default:
				throw new ImageException(ResourceStrings2.GetString(-923416678));
			}
		}
		public void Resize(int width, int height, ImageTransform transform)
		{
		}
		public void Resize(double width, double height, ImageTransform transform)
		{
		}
		public void Fill(float value, bool flag, Color color)
		{
		}
		/// <summary>
		/// Shifts the base point into the cropped rectangle's coordinates, ignoring width and
		/// height. Example: base (30, 40) with Left 10 and Top 5 gives (20, 35).
		/// </summary>
		public void Crop(Rectangle rectangle)
		{
			PointF point = GetBasePoint();
			float x = point.X - (float)rectangle.Left;
			point = GetBasePoint();
			SetResultPoint(new PointF(x, point.Y - (float)rectangle.Top));
		}
		/// <summary>
		/// Works out to (h + dy, v + dx). Example: pivot (10, 20) and point (12, 25) give dx 2 and
		/// dy 5, so the result is (15, 22).
		/// </summary>
		private void ApplyRotate90FlipX(PointF point)
		{
			SetResultPoint(new PointF(horizontalReflectionPoint - (horizontalReflectionPoint - horizontalReflectionPoint - (point.Y - verticalReflectionPoint)), verticalReflectionPoint + (point.X - horizontalReflectionPoint)));
		}
		/// <summary>
		/// Gives (h − dy, v + dx), so the same example yields (5, 22).
		/// </summary>
		private void ApplyRotate90(PointF point)
		{
			SetResultPoint(new PointF(horizontalReflectionPoint - (point.Y - verticalReflectionPoint), verticalReflectionPoint + (point.X - horizontalReflectionPoint)));
		}
		/// <summary>
		/// Gives (h − dy, v − dx), so the example yields (5, 18).
		/// </summary>
		private void ApplyRotate270FlipX(PointF point)
		{
			SetResultPoint(new PointF(horizontalReflectionPoint - (point.Y - verticalReflectionPoint), verticalReflectionPoint + (verticalReflectionPoint - verticalReflectionPoint - (point.X - horizontalReflectionPoint))));
		}
		/// <summary>
		/// Works out to (h + dy, v − dx), so the example yields (15, 18).
		/// </summary>
		private void ApplyRotate270(PointF point)
		{
			SetResultPoint(new PointF(horizontalReflectionPoint - (horizontalReflectionPoint - horizontalReflectionPoint - (point.Y - verticalReflectionPoint)), verticalReflectionPoint + (verticalReflectionPoint - verticalReflectionPoint - (point.X - horizontalReflectionPoint))));
		}
		/// <summary>
		/// Mirrors X about h and keeps Y, so the example yields (8, 25).
		/// </summary>
		private void ApplyFlipX(PointF point)
		{
			SetResultPoint(new PointF(horizontalReflectionPoint + (horizontalReflectionPoint - point.X), point.Y));
		}
		/// <summary>
		/// Mirrors Y about v and keeps X, so the example yields (12, 15).
		/// </summary>
		private void ApplyFlipY(PointF point)
		{
			SetResultPoint(new PointF(point.X, verticalReflectionPoint + (verticalReflectionPoint - point.Y)));
		}
		/// <summary>
		/// Mirrors both axes about the pivot, so the example yields (8, 15).
		/// </summary>
		private void ApplyRotate180(PointF point)
		{
			SetResultPoint(new PointF(horizontalReflectionPoint + (horizontalReflectionPoint - point.X), verticalReflectionPoint + (verticalReflectionPoint - point.Y)));
		}
	}
}
