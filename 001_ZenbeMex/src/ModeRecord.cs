/// <summary>
/// Represents a record that holds a mode value.
/// </summary>
internal sealed class ModeRecord : AbstractBase
{
    private RecordMode mode;

    public ModeRecord()
    {
    }

    /// <summary>
    /// Reads the mode from the record data.
    /// </summary>
    protected override void ReadContent()
    {
        // The 32-bit value is cast without a range check, so numbers outside RecordMode are kept
        // as they are.
        SetMode((RecordMode)GetReader().ReadInt32());
    }

    public RecordMode Mode()
    {
        return mode;
    }

    private void SetMode(RecordMode value)
    {
        mode = value;
    }
}
