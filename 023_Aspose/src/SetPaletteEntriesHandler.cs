/*
 * Serializes a PaletteState: the shared fields go through BinaryRecord.d, then index, count and
 * flags, then each entry through a new AttributeWriter, and it always returns true.
 */
using System.IO;

internal sealed class SetPaletteEntriesHandler : BinaryRecord
{
    public SetPaletteEntriesHandler()
    {
    }

    internal override bool WriteRecord(Record2 record, BinaryWriter writer)
    {
        BinaryRecord.d(record, writer);
        // BinaryRecord.d has already written by this point, so a record of the wrong type leaves
        // partial output before the cast throws.
        PaletteState state = (PaletteState)record;
        writer.Write(state.Index());
        writer.Write(state.Count());
        writer.Write(state.Flags());
        if (state.Entries().Length != 0)
        {
            foreach (Attribute2 entry in state.Entries())
                new AttributeWriter().xUgiFd(writer, entry);
        }
        return true;
    }
}
