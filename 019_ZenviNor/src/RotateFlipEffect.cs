/*
 * Rotates or flips every TriangleRecord's points for a given RotateFlipType, then applies the same
 * operation to the context. The context call is made inside RunWithoutContext. The records are
 * updated first, and each point goes through the shared rotationMatrix field, so points are
 * transformed one at a time.
 */
using ZenviNor;
using System;

internal sealed partial class RotateFlipEffect : ElementHost
{
	public RotateFlipEffect(TiffRasterImage image)
		: base(image)
	{
		rotationMatrix = new PointTransform(0f, 0f);
	}

	public void RotateFlip(RotateFlipType rotateType)
	{
		DecodeRotateType(rotateType);
		RunWithoutContext(new ProcessCallback(delegate
		{
			GetContext().RotateFlip(rotateType);
		}));
	}

	private void DecodeRotateType(RotateFlipType rotateType)
	{
		// The offset is computed once from the fixed pair passed to RotateFlipPoint and added to
		// every transformed point.
		Point offset = PointTransform.RotateFlipPoint(16777214, 16777214, rotateType);
		ForEachElement(new Action<TriangleRecord>(delegate(TriangleRecord record)
		{
			TransformRecord(record, offset, rotateType);
		}));
	}

	private void TransformRecord(TriangleRecord record, Point offset, RotateFlipType rotateType)
	{
		record.SetPoints(TransformPoints(record.GetPoints(), offset, rotateType));
	}

	private Point[] TransformPoints(Point[] points, Point offset, RotateFlipType rotateType)
	{
		Point[] array = new Point[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			array[i] = TransformPoint(points[i], offset, rotateType);
		}
		return array;
	}

	private Point TransformPoint(Point point, Point offset, RotateFlipType rotateType)
	{
		// X and Y are swapped both before the rotation and after it. The offset's Y then goes on
		// the first coordinate and its X on the second.
		rotationMatrix.SetBasePoint((PointF)new Point(point.Y, point.X));
		rotationMatrix.Rotate(rotateType);
		Point point2 = Point.Round(rotationMatrix.GetResultPoint());
		return new Point(point2.Y + offset.Y, point2.X + offset.X);
	}
}
