/// <summary>
/// Provides reading data from stream methods.
/// </summary>
internal sealed class RecordReader8
{
    private readonly DocumentObjectStore store;

    private readonly System.IO.Stream stream;

    /// <summary>
    /// Initializes a new instance of the <see cref="RecordReader8"/> class.
    /// </summary>
    /// <param name="store">The object store.</param>
    /// <param name="stream">The stream.</param>
    internal RecordReader8(DocumentObjectStore store, System.IO.Stream stream)
    {
        this.store = store;
        this.stream = stream;
    }

    /// <summary>
    /// Reads records.
    /// </summary>
    /// <param name="length">Length of the data to read.</param>
    /// <returns></returns>
    internal PacketHeader3[] ReadRecords(uint length)
    {
        // Twelve bytes is the smallest unit processed. A length below 12 returns an empty array,
        // and when the remainder drops below 12 the loop stops and those bytes are not read.
        if (length >= 12)
        {
            System.Collections.Generic.List<PacketHeader3> list = new System.Collections.Generic.List<PacketHeader3>();
            uint remaining = length;
            PacketHeader3 record;
            do
            {
                record = new PacketHeader3(store);
                long position = stream.Position;
                record.SetTimestamp(stream.Position);
                StreamHeaderCodec.ReadHeader(record, stream);
                // A record is added to the store and the result only when its handler reports
                // success. Its bytes are still consumed either way.
                if (CadEntityHandlerRegistry.GetHandler(record.Tag()).ReadInto(ref record, stream))
                {
                    store.GetObjects().Add(record);
                    list.Add(record);
                }
                int consumed = (int)(stream.Position - position);
                // Bytes left unread up to the declared size are skipped so the next record starts
                // in the right place. Reading past the declared size is treated as corrupt data.
                int skip = record.Size() - consumed;
                if (skip > 0)
                {
                    stream.Seek(skip, System.IO.SeekOrigin.Current);
                }
                else if (skip < 0)
                {
                    throw new CorruptDataException(ResourceStrings2.GetString(-923691125));
                }
                // A declared size past the remaining length ends the loop instead of wrapping the
                // unsigned count.
                remaining = ((uint)record.Size() > remaining) ? 0u : remaining - (uint)record.Size();
            }
            while (remaining >= 12);
            return list.ToArray();
        }
        return new PacketHeader3[0];
    }
}
