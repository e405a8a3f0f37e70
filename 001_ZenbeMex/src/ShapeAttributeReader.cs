/*
 * Maps integer operand codes to integer values for a shape: 1024 to 1151 index the adjust values,
 * a fixed set of other codes read the given size or the shape's own properties, and any other code
 * throws. ReadNumericProperty applies similar adjust-value indexing to a BorderLine2.
 */
using System;
using System.Drawing;
using ZenbeMex;

internal static class ShapeAttributeReader
{
	internal static int ReadShapeProperty(ZenbeMex.Drawing.Shape shape, int[] adjustValues, int operand, SizeF size)
	{
		// Operand 1024 reads adjustValues[0], so 1026 reads index 2; a null array or an index past
		// its end gives 0.
		if (operand >= 1024 && operand <= 1151)
		{
			if (adjustValues == null) return 0;
			int index = operand - 1024;
			if (index < 0 || index >= adjustValues.Length) return 0;
			return adjustValues[index];
		}

		float width = size.Width;
		float height = size.Height;
		switch (operand)
		{
			// 320 and 321 add half the width or height, passed through MathUtil.efpo, to feno()
			// and fenx().
			case 320:
				return shape.feno() + MathUtil.efpo(width / 2);
			case 321:
				return shape.fenx() + MathUtil.efpo(height / 2);
			case 322:
				return MathUtil.efpo(width);
			case 323:
				return MathUtil.efpo(height);
			// 327 to 334 call fefk with the operand minus 326, so 327 gives fefk(1).
			case 327:
				return shape.fefk(1);
			case 328:
				return shape.fefk(2);
			case 329:
				return shape.fefk(3);
			case 330:
				return shape.fefk(4);
			case 331:
				return shape.fefk(5);
			case 332:
				return shape.fefk(6);
			case 333:
				return shape.fefk(7);
			case 334:
				return shape.fefk(8);
			case 339:
				return shape.feha();
			case 340:
				return shape.fehb();
			case 508:
				return shape.Stroked ? 1 : 0;
			// From here the values come from the shape itself, not the size argument; 1278 and
			// 1279 halve the width and height before dprz.
			case 1271:
				return (int) UnitConverter.dpqt((int) shape.StrokeWeight);
			case 1272:
				return (int) ConvertUtil.PointToPixel(shape.SizeInPoints.Width);
			case 1273:
				return (int) ConvertUtil.PointToPixel(shape.SizeInPoints.Height);
			case 1276:
				return UnitConverter.dprz(shape.SizeInPoints.Width);
			case 1277:
				return UnitConverter.dprz(shape.SizeInPoints.Height);
			case 1278:
				return UnitConverter.dprz(shape.SizeInPoints.Width * 0.5f);
			case 1279:
				return UnitConverter.dprz(shape.SizeInPoints.Height * 0.5f);
			default:
				throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076760618),
					string.Format(StringTable2.Lookup(-2076760637), operand));
		}
	}

	/// <summary>
	/// dkyl() is returned as is when dkyk() is false; otherwise dkyl() minus 3 indexes
	/// adjustValues, so 5 reads index 2, and a null array or an out-of-range index gives 0.
	/// </summary>
	internal static float ReadNumericProperty(BorderLine2 value, int[] adjustValues)
	{
		if (!value.dkyk()) return value.dkyl();
		if (adjustValues == null) return 0;
		int index = (value.dkyl() - 3);
		if (index < 0 || index >= adjustValues.Length) return 0f;
		return adjustValues[index];
	}
}
