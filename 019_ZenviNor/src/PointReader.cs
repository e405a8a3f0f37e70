/*
 * Reads a point payload as two single-precision floats, horizontal then vertical.
 */
using System.IO;

sealed class PointReader : RecordParserBase
{
    internal override KindedBase ReadPayload(BinaryReader a)
    {
        FloatPairValue2 b = new FloatPairValue2();

        b.SetHorizontal(a.ReadSingle());
        b.SetVertical(a.ReadSingle());

        return b;
    }
}
