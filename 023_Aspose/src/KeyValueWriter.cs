/*
 * Writes a CellKey record's row and then its column through a BinaryWriter; the cast throws for
 * any other record type.
 */
using System.IO;

internal sealed class KeyValueWriter : RecordWriterBase2
{
    public KeyValueWriter()
    {
    }

    internal override void WriteFields(Record3 record, BinaryWriter writer)
    {
        CellKey cellKey = (CellKey)record;
        writer.Write(cellKey.Row());
        writer.Write(cellKey.Column());
    }
}
