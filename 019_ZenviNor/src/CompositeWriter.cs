/*
 * Writes the shared payload header for the key first, then the Composite's statistics, and always
 * returns true.
 */
using System.IO;

internal sealed class CompositeWriter : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(key, writer);
        Composite composite = (Composite)key;
        new StatisticsWriter().WriteBinary(writer, composite.GetStatistics());
        return true;
    }
}
