/*
 * Maps a color-space tag to a newly created DecoderBase subclass, one new object per call.
 * S15Fixed16Array and ChromaticAdaptation both produce a MatrixRecord. Any tag without a case
 * raises NotSupportedException, whose message includes the tag's name from ColorMath2.
 */
using System;

internal sealed class EntityFactory3
{
    public static DecoderBase Create(ColorSpaceTag2 tag)
    {
        switch (tag)
        {
            case ColorSpaceTag2.Curve:
                return new GammaCurve();
            case ColorSpaceTag2.LutAToB:
                return new HeaderValidator2();
            case ColorSpaceTag2.LutBToA:
                return new PropertyBlockReader2();
            case ColorSpaceTag2.ParametricCurve:
                return new ParametricCurve();
            case ColorSpaceTag2.Lut16:
                return new StreamChunkReader();
            case ColorSpaceTag2.Lut8:
                return new ImageDataRecord();
            case ColorSpaceTag2.Signature:
                return new TailRecordReader();
            case ColorSpaceTag2.Pelvilia:
                return new ImageHeaderRecord();
            case ColorSpaceTag2.S15Fixed16Array:
            case ColorSpaceTag2.ChromaticAdaptation:
                return new MatrixRecord();
        }
        // Every tag value without a case ends here, so a new tag needs its own case before callers
        // can use it.
        throw new NotSupportedException(string.Format(ResourceStrings2.GetString(-923702022), ColorMath2.GetColorSpaceName(tag)));
    }
}
