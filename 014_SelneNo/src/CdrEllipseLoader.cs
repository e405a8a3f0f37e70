/*
 * Fills a CdrEllipse from an object body, reading width, height, two angles and a pie flag in that
 * fixed order, all scaled by the loader's precision.
 */
using SelneNo.FileFormats.Cdr.Objects;

internal sealed class CdrEllipseLoader : CdrObjectReader
{
    protected override void ReadObjectBody(ChunkStreamReader reader, CdrImageLoader context, CdrObject structure, int type)
    {
        var shape = structure as CdrEllipse;
        // Structures that are not ellipses are skipped without reading.
        if (shape == null)
            return;

        shape.Width = reader.ReadScaledLength(context.Precision);
        shape.Height = reader.ReadScaledLength(context.Precision);
        shape.Angle1 = reader.ReadAngle(context.Precision);
        shape.Angle2 = reader.ReadAngle(context.Precision);
        shape.Pie = reader.ReadSizedValue(context.Precision) != 0;
    }
}
