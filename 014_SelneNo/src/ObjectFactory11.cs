/*
 * Maps a BoxType3 code to a new instance of its ObjectRecord type. Any other code throws
 * NotSupportedException, with the message built from ColorMath2.GetColorSpaceName.
 */
using System;
internal sealed class ObjectFactory11
{
	public static ObjectRecord CreateForTypeCode(BoxType3 type)
	{
		if (type == BoxType3.LutBToA)
			return new OffsetTableBlock();
		// Each code is tested only on its side of LutBToA's numeric value, so the enum ordering
		// decides which branch can match it. ChromaticAdaptation and S15Fixed16Array both yield
		// TransformRecord2.
		if (type < BoxType3.LutBToA)
		{
			if (type == BoxType3.Pelvilia)
				return new MatrixRecord();
			if (type == BoxType3.Curve)
				return new CurveTag();
			if (type == BoxType3.ChromaticAdaptation)
				return new TransformRecord2();
			if (type == BoxType3.LutAToB)
				return new ValidatedBlock();
		}
		else
		{
			if (type == BoxType3.S15Fixed16Array)
				return new TransformRecord2();
			if (type == BoxType3.Signature)
				return new FormatHeader();
			if (type == BoxType3.Lut8)
				return new TransformRecord();
			if (type == BoxType3.Lut16)
				return new GlyphWidthTable();
			if (type == BoxType3.ParametricCurve)
				return new TransferCurve();
		}
		throw new NotSupportedException(string.Format("IitKmY4cFDUpLlSF1X4FquvcYkCNpOhWU0YL|2B_sfC", ColorMath2.GetColorSpaceName(type)));
	}
}
