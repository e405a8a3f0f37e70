/*
 * Maps a curve kind to a color transform. The monochrome and matrix/TRC kinds take no data, both
 * LUT kinds build a ColorPipeline from the two data arguments, and any other kind throws
 * NotSupportedException.
 */
using System;

internal sealed class CurveFactory
{
	public CurveFactory()
	{
	}

	public static ColorTransform2 CreateCurve(CurveKind kind, CurveData firstData, CurveData secondData)
	{
		switch (kind)
		{
			case CurveKind.Monochrome:
				return new MonochromeCurve();
			case CurveKind.MatrixTrc:
				return new MatrixTrcTransform();
			case CurveKind.N3DLut:
			case CurveKind.N4DLut:
				return new ColorPipeline(firstData, secondData);
			default:
				throw new NotSupportedException(string.Format(ResourceStrings.GetString(-1405619720), kind));
		}
	}
}
