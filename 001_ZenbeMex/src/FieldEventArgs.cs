/// <summary>
/// Carries the details of one field for an event: its name, descriptor, index, source, a flag, and
/// start and end offsets. Each value has its own get/set pair, and the setters store values without
/// checking them, so the start and end offsets are independent. The parameterless constructor
/// leaves every value at its default: null, zero or false.
/// </summary>
internal class FieldEventArgs : System.EventArgs
{
    private int mIndex;
    private bool mFlagged;
    private FieldSource mSource;
    private FieldDescriptor mDescriptor;
    private string mName;
    private long mStartOffset;
    private long mEndOffset;

    internal FieldEventArgs()
    {
    }

    /// <summary>
    /// Only the name and descriptor are set here; index, source, flag and offsets keep their
    /// defaults until their setters are called.
    /// </summary>
    internal FieldEventArgs(string name, FieldDescriptor descriptor)
    {
        this.mName = name;
        this.mDescriptor = descriptor;
    }

    public int GetIndex()
    {
        return this.mIndex;
    }

    public void SetIndex(int value)
    {
        this.mIndex = value;
    }

    public FieldSource GetSource()
    {
        return this.mSource;
    }

    public void SetSource(FieldSource value)
    {
        this.mSource = value;
    }

    public bool IsFlagged()
    {
        return this.mFlagged;
    }

    public void MarkFlagged(bool value)
    {
        // This ORs the value in, so the flag only turns on. Passing false never clears it, and
        // once it is true it stays true.
        this.mFlagged |= value;
    }

    public FieldDescriptor GetDescriptor()
    {
        return this.mDescriptor;
    }

    public void SetDescriptor(FieldDescriptor value)
    {
        this.mDescriptor = value;
    }

    public string GetName()
    {
        return this.mName;
    }

    public void SetName(string value)
    {
        this.mName = value;
    }

    public long GetStartOffset()
    {
        return this.mStartOffset;
    }

    public void SetStartOffset(long value)
    {
        this.mStartOffset = value;
    }

    public long GetEndOffset()
    {
        return this.mEndOffset;
    }

    public void SetEndOffset(long value)
    {
        this.mEndOffset = value;
    }
}
