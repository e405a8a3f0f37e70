/*
 * Reads one point as two consecutive single-precision floats, horizontal first and vertical
 * second.
 */
using System.IO;

internal sealed class PointPairReader : RecordParserBase
{
    internal override KindedBase ReadPayload(BinaryReader reader)
    {
        FloatPair point = new FloatPair();
        point.SetHorizontal(reader.ReadSingle());
        point.SetVertical(reader.ReadSingle());
        return point;
    }
}
