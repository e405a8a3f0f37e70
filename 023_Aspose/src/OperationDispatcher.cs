/*
 * Turns a list of relative offsets into command records, in list order. For each offset, Dispatch
 * seeks to it and reads a 16-bit format word. The command kind together with the format chooses
 * the record type, which ReadRecord fills and items collects. Kind 7 is an indirection that
 * re-dispatches to a target kind at a further offset. Every path adds exactly one record per
 * listed offset, and any combination not matched falls back to GenericCommand.
 */
using System.Collections.Generic;

/// <summary>
/// Reads the command records found at a list of offsets.
/// </summary>
internal sealed class OperationDispatcher : RecordBase
{
    internal override void ReadBody(List<ushort> offsets, DataReader reader)
    {
        for (int i = 0; i < offsets.Count; i++)
        {
            // Entries are relative to this record's own offset, so offset 100 with entry 8 seeks
            // to 108.
            long position = offset + offsets[i];
            Dispatch(position, reader, kind);
        }
    }

    /// <summary>
    /// The format word is read before the switch so that every branch, the fallback included,
    /// passes it to the record's constructor.
    /// </summary>
    private void Dispatch(long position, DataReader reader, ushort commandKind)
    {
        reader.Seek(position);
        int format = reader.ReadUInt16();

        switch (commandKind)
        {
            case 1:
                if (format == 1)
                {
                    items.Add(ReadRecord(new LineCommand(position, format), reader));
                    return;
                }
                if (format == 2)
                {
                    items.Add(ReadRecord(new PartialLineCommand(position, format), reader));
                    return;
                }
                // For kind 1, formats other than 1 and 2 still produce a record, as a
                // GenericCommand.
                items.Add(ReadRecord(new GenericCommand(position, format), reader));
                return;
            case 2:
                items.Add(ReadRecord(new HintCommand(position, format), reader));
                return;
            case 3:
                items.Add(ReadRecord(new ArcCommand(position, format), reader));
                return;
            case 4:
                items.Add(ReadRecord(new CloseCommand(position, format), reader));
                return;
            case 5:
                if (format == 2)
                {
                    items.Add(ReadRecord(new CurveCommand(position, format), reader));
                    return;
                }
                if (format == 3)
                {
                    items.Add(ReadRecord(new CubicCommand(position, format), reader));
                    return;
                }
                items.Add(ReadRecord(new GenericCommand(position, format), reader));
                return;
            case 6:
                switch (format)
                {
                    case 2:
                        items.Add(ReadRecord(new CacheKey2(position, format), reader));
                        return;
                    case 3:
                        items.Add(ReadRecord(new HflexCommand(position, format), reader));
                        return;
                    default:
                        items.Add(ReadRecord(new GenericCommand(position, format), reader));
                        return;
                }
            case 7:
                // After the format word, an extension holds a 16-bit target kind and then a 32-bit
                // offset measured from this record's start. Position 200 with offset 40
                // re-dispatches at 240.
                ushort extensionKind = reader.ReadUInt16();
                uint extensionOffset = reader.ReadUInt32();
                if (extensionKind == 7)
                {
                    // An extension record may not refer to another extension record
                    items.Add(ReadRecord(new GenericCommand(position, format), reader));
                    return;
                }
                // The nested call seeks again and reads the target's own format word, so the
                // record it builds carries the target position and format.
                Dispatch(position + extensionOffset, reader, extensionKind);
                return;
            default:
                // Kinds outside 1 to 7, including 0, become GenericCommand records.
                items.Add(ReadRecord(new GenericCommand(position, format), reader));
                return;
        }
    }
}
