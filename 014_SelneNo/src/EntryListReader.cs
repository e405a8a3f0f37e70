/// <summary>
/// Reads a list of entries from a record
/// </summary>
internal sealed class EntryListReader : RecordHandler
{
    /// <summary>
    /// Empty constructor
    /// </summary>
    public EntryListReader()
    {
    }

    /// <summary>
    /// Reads the entries and adds them to the context
    /// </summary>
    /// <param name="context"></param>
    public override void ReadRecord(StreamFilterState context)
    {
        // Stepping back one byte re-reads a byte the caller has already consumed as the start of
        // the offset field.
        context.GetStream().Seek(-1, System.IO.SeekOrigin.Current);
        // The offset read is stored with 8 added.
        SetOffset(context.GetReader().ReadInt32() + 8);
        int ecr = context.GetReader().ReadInt32();
        for (int i = 0; i < ecr; i++)
        {
            context.GetStream().Seek(4, System.IO.SeekOrigin.Current);
            // This value is read only to advance the stream and is discarded.
            context.GetReader().ReadInt32();
            short flags = context.GetReader().ReadInt16();
            context.GetStream().Seek(2, System.IO.SeekOrigin.Current);
            int len = context.GetReader().ReadInt32();
            // A negative or over-long length throws before the string read, so a corrupt count
            // cannot read past the stream end.
            if (len < 0 || len > context.GetStream().Length - context.GetStream().Position)
            {
                throw new System.IO.EndOfStreamException();
            }
            string value = context.GetReader().ReadStringFromAlphabetFromBytes(len);
            // One byte after each string is skipped.
            context.GetStream().Seek(1, System.IO.SeekOrigin.Current);
            FontRecord2 ch = new FontRecord2();
            ch.SetFlags(flags);
            ch.setText(value);
            context.GetContext().Add(ch);
        }
    }
}
