/// <summary>
/// A record that holds a 16-bit flags value.
/// </summary>
internal sealed class FlagsRecord : RecordBase3
{
    public FlagsRecord()
    {
    }

    protected override void ReadBody()
    {
        // The value is read as a signed 16-bit number, so flags with the high bit set become
        // negative.
        SetFlags(GetReader().ReadInt16());
    }

    public int GetFlags()
    {
        return mFlags;
    }

    private void SetFlags(int value)
    {
        mFlags = value;
    }

    private int mFlags;
}
