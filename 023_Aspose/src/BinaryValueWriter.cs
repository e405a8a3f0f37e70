/*
 * Serializes a state by casting it to VersionedRecord2 and writing its version through a
 * BinaryWriter, reporting success.
 */
using System.IO;


internal sealed class BinaryValueWriter : BinarySerializer
{
    public BinaryValueWriter()
    {
    }

    internal override bool Write2(ParentState state, Stream stream)
    {
        VersionedRecord2 record = (VersionedRecord2)state;
        new BinaryWriter(stream).Write(record.GetVersion());
        return true;
    }
}
