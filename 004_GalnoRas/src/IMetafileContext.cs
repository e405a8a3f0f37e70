/// <summary>
/// Holds the output stream, page size and logging sink for metafile writing, and hands out shared
/// writers built over that stream. Both low-level adapters wrap the same BinaryWriter, so their
/// writes land in the stream in call order. The two record writers are given this context, which
/// lets them reach the same writers and settings.
/// </summary>
internal sealed class IMetafileContext
{
    private readonly float width;
    private readonly float height;
    private readonly IProcessor options;
    private readonly System.IO.Stream stream;
    private readonly BinaryWriterAdapter binaryWriter;
    private readonly BinaryPayloadWriter2 primitiveWriter;
    private readonly EmfRecordWriter contextWriter;
    private readonly EmfRecordWriter2 contextTableWriter;
    public IMetafileContext(System.IO.Stream stream, float width, float height, IProcessor options)
    {
        this.width = width;
        this.height = height;
        this.stream = stream;
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
        binaryWriter = new BinaryWriterAdapter(writer);
        primitiveWriter = new BinaryPayloadWriter2(writer);
        contextWriter = new EmfRecordWriter(this);
        contextTableWriter = new EmfRecordWriter2(this);
        // A null options argument is replaced by NullEventSink.Instance, so GetOptions and
        // WriteItem never see null.
        this.options = options ?? NullEventSink.Instance;
    }
    public void WriteItem(LogLevel3 level, string message)
    {
        // Every message is logged under the fixed category (LogCategory)6.
        options.Log(level, (LogCategory)6, message);
    }
    public float GetWidth()
    {
        return width;
    }
    public float GetHeight()
    {
        return height;
    }
    public BinaryWriterAdapter GetBinaryWriter()
    {
        return binaryWriter;
    }
    public BinaryPayloadWriter2 GetPrimitiveWriter()
    {
        return primitiveWriter;
    }
    public EmfRecordWriter GetContextWriter()
    {
        return contextWriter;
    }
    public EmfRecordWriter2 GetContextTableWriter()
    {
        return contextTableWriter;
    }
    public System.IO.Stream GetStream()
    {
        return stream;
    }
    public IProcessor GetOptions()
    {
        return options;
    }
}
