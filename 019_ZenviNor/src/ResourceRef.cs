/*
 * Reads one Record from a BinaryReader and returns a copy of the filled struct.
 */
using System.IO;

internal struct ResourceRef
{
    public Record Reference;

    public ResourceRef ReadFrom(BinaryReader reader)
    {
        Record record = default(Record);
        Reference = record.ReadFrom(reader);
        return this;
    }
}
