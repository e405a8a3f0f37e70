/*
 * Writes a GUE record as d, v, then c, each written at the width of the BinaryWriter overload that
 * its type selects.
 */
using System.IO;

internal sealed class VectorSerializer : RecordWriterBase2
{
    public VectorSerializer()
    {
    }

    internal override void WriteVector(Record3 record, BinaryWriter writer)
    {
        GUE vector = (GUE)record;
        writer.Write(vector.d());
        writer.Write(vector.v());
        writer.Write(vector.c());
    }
}
