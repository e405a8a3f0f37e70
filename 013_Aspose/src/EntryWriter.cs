/*
 * Serializes a metafile entry as its kind, then its header size, then its data size.
 */
using System.IO;

internal sealed class EntryWriter : ComponentSerializer
{
    private readonly MetafileData metafile;

    private readonly int firstValue;

    private readonly int secondValue;

    internal EntryWriter(MetafileData metafile, int firstValue, int secondValue)
    {
        this.metafile = metafile;
        this.firstValue = firstValue;
        this.secondValue = secondValue;
    }

    internal override void WriteEntry(RecordBase record, System.IO.BinaryWriter writer)
    {
        MetafileData entry = (MetafileData)record;
        // The cast to uint fixes the kind at four bytes whatever the enum's underlying type is;
        // the two sizes are written with the types their getters return.
        writer.Write((uint)entry.GetKind());
        writer.Write(entry.GetHeaderSize());
        writer.Write(entry.GetDataSize());
    }
}
