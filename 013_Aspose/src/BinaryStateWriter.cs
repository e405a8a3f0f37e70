/*
 * Writes a StateRecord as its header followed by its entry list through a BinaryWriter on the
 * output, and always returns true.
 */
using System.IO;

internal sealed class BinaryStateWriter : HeaderWriterBase
{
    internal override bool Save(StateBase state, Stream output)
    {
        StateRecord record = (StateRecord)state;
        BinaryWriter w = new BinaryWriter(output);
        w.Write(record.GetHeader());
        EntryListWriter.Write(w, record.GetEntries());
        return true;
    }
}
