/// <summary>
/// Reads a record header and positions the stream around the record. Start saves the current
/// position, reads a 32-bit size and stores twice that as the length, reads a 16-bit kind,
/// increments the count and drops any cached section. Stop moves the stream to start plus length,
/// and GetSection builds the section once per record. GetRemaining subtracts the 6 bytes that Start
/// reads, so size 10 gives length 20 and 14 remaining.
/// </summary>
internal sealed class RecordReader3 : ITimerSource
{
    private RecordKind2 kind;
    private long length;
    private int count;
    private long startOffset;

    private readonly StreamReader3 reader; // The underlying stream.
    private ComponentBase2 section; // The container for this data record.

    public RecordReader3(StreamReader3 reader) => this.reader = reader;

    public void Start()
    {
        SetStartOffset(reader.BaseStream.Position);

        int size = reader.ReadInt32();

        SetLength(size * 2);
        SetKind((RecordKind2)reader.ReadUInt16());

        int current = Interval();

        SetInterval(current + 1);
        section = null;
    }

    /// <summary>
    ///   Skip.
    /// </summary>
    public void Stop() => reader.BaseStream.Position = GetEndOffset();

    public RecordKind2 GetKind() => kind;

    private void SetKind(RecordKind2 value) => kind = value;

    public long Elapsed() => length;

    private void SetLength(long value) => length = value;

    public int Interval() => count;

    private void SetInterval(int value) => count = value;

    public long GetStartOffset() => startOffset;

    private void SetStartOffset(long value) => startOffset = value;

    public int GetRemaining() => (int)(Elapsed() - Ticks());

    private long GetEndOffset() => GetStartOffset() + Elapsed();
    /// <summary>
    /// True when the kind read is the default value of RecordKind2.
    /// </summary>
    public bool IsRunning() => GetKind() == default(RecordKind2);
    public int Ticks() => 6;

    public ComponentBase2 GetSection()
    {
        // The section is cached until the next Start clears it.
        if (section == null)
        {
            section = ComponentBase2.dvsh(GetKind(), reader, GetStartOffset(), (int)Elapsed());
        }

        return section;
    }
}
