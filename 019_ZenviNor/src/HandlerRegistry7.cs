/// <summary>
/// Maps numeric entity codes to the reader that parses that kind of record. The table is filled
/// once by the static constructor and is shared by every caller. GetHandler returns the mapped
/// reader, or a single shared BlobRecordReader for any code that is not registered. Each reader is
/// one shared instance, so every lookup of the same code returns the same object.
/// </summary>
internal sealed class HandlerRegistry7
{
    /// <summary>
    /// Dictionary.Add throws on a duplicate key. Registering the same code twice would therefore
    /// make the type initializer fail, and every later use of this class would throw.
    /// </summary>
    private static System.Collections.Generic.Dictionary<EntityCodeKind, RecordReader11> handlers=new System.Collections.Generic.Dictionary<EntityCodeKind, RecordReader11>();

    /// <summary>
    /// Returned for every unregistered code, so any state it keeps is shared across all such
    /// lookups.
    /// </summary>
    private static BlobRecordReader defaultHandler=(new BlobRecordReader());

    /// <summary>
    /// Runs once, before the class is first used. The codes are cast from raw integers, so a code
    /// can be registered without a named EntityCodeKind member.
    /// </summary>
    static HandlerRegistry7()
    {
        handlers.Add((EntityCodeKind)2, new SkipRecordReader());
        handlers.Add((EntityCodeKind)4096, new TrailingRecordReader());
        handlers.Add((EntityCodeKind)4119, new ByteBlockReader());
        handlers.Add((EntityCodeKind)4120, new RawBlockReader());
        handlers.Add((EntityCodeKind)4097, new ModeReader());
        handlers.Add((EntityCodeKind)4112, new RecordSkipReader());
        handlers.Add((EntityCodeKind)514, new PayloadReader2());
        handlers.Add((EntityCodeKind)4111, new SeekingRecordReader2());
        handlers.Add((EntityCodeKind)25, new BinaryRecordReader6());
        handlers.Add((EntityCodeKind)4116, new RecordReader22());
        handlers.Add((EntityCodeKind)4098, new SkippingEntityReader());
        handlers.Add((EntityCodeKind)11, new PaddedReader());
        handlers.Add((EntityCodeKind)33, new ExtendedDataReader2());
        handlers.Add((EntityCodeKind)512, new SeekingRecordReader());
        handlers.Add((EntityCodeKind)5, new ExtendedRecordReader4());
        handlers.Add((EntityCodeKind)42, new FrameRecordReader());
        handlers.Add((EntityCodeKind)256, new SkippingStreamReader());
        handlers.Add((EntityCodeKind)513, new BoundedHeaderReader());
        handlers.Add((EntityCodeKind)258, new ExtendedRecordReader8());
        handlers.Add((EntityCodeKind)12, new HeaderSkipper());
        handlers.Add((EntityCodeKind)13, new FrameSeekReader());
        handlers.Add((EntityCodeKind)4121, new EntryStreamLoader());
        handlers.Add((EntityCodeKind)14, new LengthPrefixedReader2());
        handlers.Add((EntityCodeKind)15, new HeaderReader33());
        handlers.Add((EntityCodeKind)2049, new zs());
        handlers.Add((EntityCodeKind)1, new TableSeekReader());
        handlers.Add((EntityCodeKind)3, new HeaderSkippingReader());
        handlers.Add((EntityCodeKind)19, new ByteBufferLoader());
        handlers.Add((EntityCodeKind)37, new ByteArrayObjectReader());
        handlers.Add((EntityCodeKind)4117, new BytesDeserializer());
        handlers.Add((EntityCodeKind)38, new OffsetReader());
        handlers.Add((EntityCodeKind)4118, new ReadBlockHandler());
        handlers.Add((EntityCodeKind)4115, new ObjectPayloadReader());
        handlers.Add((EntityCodeKind)4110, new PaddedRecordReader());
        handlers.Add((EntityCodeKind)3073, new SkipReader());
        handlers.Add((EntityCodeKind)8, new EnumFlagReader2());
        handlers.Add((EntityCodeKind)4, new ByteArrayReader());
        handlers.Add((EntityCodeKind)17, new DataFlagReader());
        handlers.Add((EntityCodeKind)21, new StateReader());
        handlers.Add((EntityCodeKind)22, new EnumEntityReader());
        handlers.Add((EntityCodeKind)23, new EntityReader2());
        handlers.Add((EntityCodeKind)4568, new ImageRecordReader2());
        handlers.Add((EntityCodeKind)10, new StringRecordReader2());
    }

    /// <summary>
    /// Never throws for an unknown kind; it falls back to defaultHandler. For example, kind 4096
    /// gives the TrailingRecordReader, while kind 7, which is not registered, gives the
    /// BlobRecordReader.
    /// </summary>
    internal static RecordReader11 GetHandler(EntityCodeKind kind)
    {
        RecordReader11 handler=defaultHandler;
        if (handlers.ContainsKey(kind))
        {
            handler=handlers[kind];
        }

        return (handler);
    }
}
