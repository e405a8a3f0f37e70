/*
 * Reads records from a container stream, where each record states its own size. CanHandle and
 * GetFormatInfo read the leading header. After that, ReadRecords decodes the remaining records in
 * one pass into the image's collection, while BeginRecords, ReadNextRecord and ResetRecords step
 * through them one at a time with their own decoder tables. Each record is decoded by a handler
 * chosen by its source. The stream is then moved to the record start plus its stated size, so a
 * handler that reads too little or too much does not shift the next record.
 */
using System.IO;
using ZenviNor;

sealed class RecordStreamReader4 : StreamHandlerBase
{
    readonly BinaryReader reader;
    DecoderTables3 decoderTables;
    StreamContainer container;
    readonly bool throwOnError;
    /// <summary>
    /// Both at -1 means no stepwise read is active. BeginRecords sets lastIndex to the record count
    /// minus one and currentIndex to zero.
    /// </summary>
    int lastIndex = -1, currentIndex = -1;
    public RecordStreamReader4(StreamContainer streamContainer, bool rethrowErrors = false) : base(streamContainer.Stream)
    {
        container = streamContainer;
        throwOnError = rethrowErrors;
        reader = new BinaryReader(baseStream);
    }
    public override bool CanHandle(EntityAppearance appearance)
    {
        ImageWrapper2 record = RecordSerializer4.ReadRecord(reader);
        if (record.GetSource() == HandlerKey.Dib)
        {
            TaggedBlock block = ImageRecordSerializer.ReadDibRecord(record, reader);
            return block != null && block.GetSettings().IsValid();
        }
        return false;
    }
    public override DrawableElement GetFormatInfo()
    {
        CachedImage2 image = new CachedImage2 { DataStreamContainer = container };
        TaggedBlock block = ImageRecordSerializer.Read(RecordSerializer4.ReadRecord(reader), reader);
        if (block != null)
        {
            if (block.GetSettings().IsValid())
            {
                image.GetSettings().Add(block);
                image.SetDataSource(block);
            }
        }
        return image;
    }
    public void ReadRecords(CachedImage2 image)
    {
        DecoderTables3 tables = new DecoderTables3();
        TaggedBlock source = image.GetDataSource();
        if (source != null && source.GetSettings().IsValid())
        {
            ItemCollection7 items = image.GetSettings();
            // One record fewer than the stated count is read; for example, a count of 10 gives 9
            // iterations.
            int count = source.GetSettings().GetRecordCount() - 1;
            // Locking the container's SyncRoot keeps other users of the shared stream from moving
            // its position during the loop.
            lock (image.DataStreamContainer.SyncRoot)
            {
                for (int index = 0; index < count; index++)
                {
                    long position = baseStream.Position;
                    ImageWrapper2 record = RecordSerializer4.ReadRecord(reader);
                    // Stops when the stated size would reach past the stream end. For example,
                    // position 100, size 50 and length 140 give 142 >= 140, so reading ends
                    // without adding that record.
                    if (record.GetCount() - 8 + position >= baseStream.Length) return;
                    RecordSerializer4 serializer = HandlerRegistry12.GetHandler(record.GetSource());
                    try { if (serializer.Read(ref record, reader, tables)) items.Add(record); }
                    catch { if (throwOnError) throw; }
                    baseStream.Position = position + record.GetCount();
                }
            }
        }
    }
    public void BeginRecords(TaggedBlock block)
    {
        // A second BeginRecords without ResetRecords is rejected. A null or invalid block leaves
        // the reader idle, so ReadNextRecord returns null.
        if (lastIndex > -1) throw new BlockFormatException(ResourceStrings2.GetString(-923685275));
        if (block != null && block.GetSettings().IsValid()) { decoderTables = new DecoderTables3(); lastIndex = block.GetSettings().GetRecordCount() - 1; currentIndex = 0; }
    }
    public ImageWrapper2 ReadNextRecord()
    {
        if (currentIndex < lastIndex)
        {
            ImageWrapper2 result = null;
            long position = baseStream.Position;
            ImageWrapper2 record = RecordSerializer4.ReadRecord(reader);
            RecordSerializer4 serializer = HandlerRegistry12.GetHandler(record.GetSource());
            // An overrun marks the sequence finished, so IsAtEnd turns true and later calls return
            // null.
            if (record.GetCount() - 8 + position >= baseStream.Length) { currentIndex = lastIndex; return null; }
            try { if (serializer.Read(ref record, reader, decoderTables)) result = record; }
            catch { if (throwOnError) throw; }
            baseStream.Position = position + record.GetCount();
            currentIndex++;
            return result;
        }
        return null;
    }
    public void ResetRecords() { lastIndex = -1; currentIndex = -1; decoderTables = null; }
    /// <summary>
    /// Also true before any BeginRecords, since both indexes start at -1.
    /// </summary>
    public bool IsAtEnd() { return currentIndex == lastIndex; }
}
