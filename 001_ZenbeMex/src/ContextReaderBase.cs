/// <summary>
/// Abstract base for readers that pull three tables from a ByteReader in the constructor and keep
/// it for later reads. Subclasses implement Apply and share a ContextState through GetContext and
/// SetContext.
/// </summary>
internal abstract class ContextReaderBase
{
    protected ContextState context;
    protected TableConstants tables;
    protected IndexTable index;
    protected CacheTable cache;
    protected ByteReader reader;

    public abstract void Apply();

    public ContextReaderBase(ByteReader source)
    {
        reader = source;
        tables = reader.ebyf();
        index = reader.ebyh();
        cache = reader.ebyg();
    }

    protected short ReadSignedByte()
    {
        short value = reader.ebym();
        // Sign-extends the low byte: when bit 7 is set the high byte is filled with ones, so 0xFE
        // becomes 0xFFFE, which is -2.
        if ((value & 0x80) != 0)
        {
            value |= unchecked((short)0xFF00);
        }

        return value;
    }

    public ContextState GetContext() { return context; }
    public void SetContext(ContextState value)  { context = value; }
}
