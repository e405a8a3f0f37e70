/*
 * Applies rotate-flip and crop to the three points of each BezierKnotRecord in a vector path set,
 * leaving other records alone, and marks the path data modified when it is a ByteBlockRecordBase.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Core.VectorPaths;

[Label]
internal sealed class VectorPathScaler : IImageTransform
{
	/// <summary>
	/// width and height are the current image size that Crop scales against.
	/// </summary>
	public VectorPathScaler(IVectorPathData pathData, int width, int height)
	{
		this.pathData = pathData;
		this.width = width;
		this.height = height;
	}

	public void RotateFlip(RotateFlipType rotateFlipType)
	{
		bool wasModified = this.IsDataModified();
		VectorPathRecord[] paths = this.pathData.Paths;
		RotateFlipTransform transform = new RotateFlipTransform(0f, 0f);
		// The shift added after each rotate-flip is computed once from the constant 16777214 for
		// this rotate-flip type.
		Point point = RotateFlipTransform.MapRotateFlipPoint(16777214, 16777214, rotateFlipType);
		foreach (VectorPathRecord vectorPathRecord in paths)
		{
			if (vectorPathRecord is BezierKnotRecord)
			{
				BezierKnotRecord bezierKnotRecord = (BezierKnotRecord)vectorPathRecord;
				Point[] points = bezierKnotRecord.Points;
				Point[] array = new Point[3];
				for (int j = 0; j < 3; j++)
				{
					// Coordinates are swapped before the transform and swapped back when stored;
					// each point goes through a RotateFlipTransform built with (0, 0), is rounded,
					// then shifted.
					Point point2 = new Point(points[j].Y, points[j].X);
					transform.OriginalPoint = point2;
					transform.RotateFlip(rotateFlipType);
					point2 = Point.Round(transform.TransformedPoint);
					array[j] = new Point(point2.Y + point.Y, point2.X + point.X);
				}
				bezierKnotRecord.Points = array;
			}
		}
		// MarkModified is called only when the data was not already marked.
		if (!wasModified)
		{
			this.MarkDataModified();
		}
	}

	public void Resize(int newWidth, int newHeight, ResizeType resizeType)
	{
		throw new NotImplementedException();
	}

	public void Resize(double widthRatio, double heightRatio, ResizeType resizeType)
	{
		throw new NotImplementedException();
	}

	public void Rotate(float angle, bool resizeProportionally, Color backgroundColor)
	{
	}

	public void Crop(Rectangle rectangle)
	{
		bool wasModified = this.IsDataModified();
		VectorPathRecord[] paths = this.pathData.Paths;
		int fixedPointUnit = 16777214;
		// Example: width 100 and a crop of Left 25, Width 50 give scaleX 2 and offsetX 8388607, so
		// the horizontal value 8388607 maps to 8388607 and the crop's centre stays centred.
		double scaleX = (double)this.width / (double)rectangle.Width;
		double scaleY = (double)this.height / (double)rectangle.Height;
		double offsetX = (double)rectangle.Left / (double)this.width * scaleX * (double)fixedPointUnit;
		double offsetY = (double)rectangle.Top / (double)this.height * scaleY * (double)fixedPointUnit;
		foreach (VectorPathRecord vectorPathRecord in paths)
		{
			if (vectorPathRecord is BezierKnotRecord)
			{
				BezierKnotRecord bezierKnotRecord = (BezierKnotRecord)vectorPathRecord;
				Point[] points = bezierKnotRecord.Points;
				Point[] array = new Point[3];
				for (int j = 0; j < 3; j++)
				{
					Point point = new Point(points[j].Y, points[j].X);
					// The stored X is scaled with the vertical factors and the stored Y with the
					// horizontal ones, so records hold the vertical coordinate first.
					array[j] = new Point((int)((double)point.Y * scaleY - offsetY), (int)((double)point.X * scaleX - offsetX));
				}
				bezierKnotRecord.Points = array;
			}
		}
		if (!wasModified)
		{
			this.MarkDataModified();
		}
	}

	private bool IsDataModified()
	{
		ByteBlockRecordBase record;
		return (record = (this.pathData as ByteBlockRecordBase)) != null && record.IsModified();
	}

	private void MarkDataModified()
	{
		ByteBlockRecordBase record = this.pathData as ByteBlockRecordBase;
		if (record == null)
		{
			return;
		}
		record.MarkModified();
	}

	private IVectorPathData pathData;

	private int width;

	private int height;
}
