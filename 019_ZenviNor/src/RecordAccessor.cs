/// <summary>
/// Reads handle entries from a bit buffer at a tracked position, or writes them into a BitWriter5,
/// using a fresh PackedIntegerCodec2 for each call. The first constructor sets up reading and also
/// creates an empty writer. The second only sets the writer, leaving the source null, so reading
/// needs the first constructor.
/// </summary>
internal sealed class RecordAccessor
{
    private BitBuffer source;

    private long position;

    protected BitWriter5 buffer;

    public RecordAccessor(BitBuffer a, long b)
    {
        position = b;
        source = a;
        buffer = new BitWriter5();
    }

    public RecordAccessor(BitWriter5 a)
    {
        buffer = a;
    }

    public HandleEntry ReadEntry()
    {
        return ReadEntryCore();
    }

    public void WriteEntry(HandleEntry a)
    {
        WriteEntryCore(a);
    }

    public void WriteEntry(int a, long b)
    {
        WriteEntryCore(a, b);
    }

    private HandleEntry ReadEntryCore()
    {
        var memoryReader = new PackedIntegerCodec2(source, position);
        memoryReader.ReadValue();
        // position is moved to where the codec finished, so consecutive reads walk through the
        // entries in order.
        position = memoryReader.GetOffset();
        return memoryReader.GetEntryInfo();
    }

    private void WriteEntryCore(HandleEntry entry)
    {
        // The entry is written with the flag set to true; the overload taking an int and a long
        // passes its values straight to the codec.
        new PackedIntegerCodec2(buffer).WriteEntry(entry, true);
    }

    private void WriteEntryCore(int a, long b)
    {
        new PackedIntegerCodec2(buffer).WriteEntry(a, b);
    }
}
