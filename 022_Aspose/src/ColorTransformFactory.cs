/*
 * Chooses an IccColorTransform for a LUT type. Monochrome and matrix/TRC types get transforms
 * built without the table readers, both 3D and 4D LUT types share one built from the two readers,
 * and any other value throws NotSupportedException.
 */
using System;

internal sealed class ColorTransformFactory
{
    public static IccColorTransform Create(LutType lutType, FontTableReader2 inputTable, FontTableReader2 outputTable)
    {
        switch (lutType)
        {
        case LutType.Monochrome:
            return new GrayTrcTransform();
        case LutType.MatrixTrc:
            return new RgbProfileTransform();
        case LutType.N3DLut:
        case LutType.N4DLut:
            return new ChannelCurveApplier(inputTable, outputTable);
        default:
            throw new NotSupportedException(string.Format(StringTable.DecodeString(2109573130), lutType));
        }
    }
}
