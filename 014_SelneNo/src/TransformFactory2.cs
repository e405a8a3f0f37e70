/*
 * Picks the ColorStage for a LUT type. Only the 3D and 4D cases use the input and output records,
 * and every other case throws.
 */
using System;

internal sealed class TransformFactory2
{
    public static ColorStage CreateTransform(LutType lutType, ObjectRecord inputRecord, ObjectRecord outputRecord)
    {
        switch (lutType)
        {
            case LutType.Monochrome:
                return new GrayToRgbTransform();

            case LutType.MatrixTrc:
                return new MatrixTrcTransform();

            // 3D and 4D tables share one path, and both build a ColorPipeline from the source and
            // target records.
            case LutType.N3DLut:
            case LutType.N4DLut:
                var source = inputRecord;
                var target = outputRecord;
                return new ColorPipeline(source, target);

            case LutType.NdLut:
            case LutType.NamedColor:
            case LutType.Mpe:
            // NdLut, NamedColor, Mpe and any unlisted value throw NotSupportedException, with
            // lutType formatted into the message.
            default:
                throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312491493), lutType));
        }
    }
}
