/*
 * Reads two consecutive 32-bit integers, in order, into a new DimensionsHolder's first and second
 * values.
 */
using System.IO;

internal sealed class FontMetricsReader
{
    public static DimensionsHolder ReadMetrics(BinaryReader reader)
    {
        DimensionsHolder result = new DimensionsHolder();
        result.SetFirstValue(reader.ReadInt32());
        result.SetSecondValue(reader.ReadInt32());
        return result;
    }
}
