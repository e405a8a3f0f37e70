/// <summary>
/// Stores a LineBreakMode that ReadFlags takes from one unsigned 16-bit read of eprf(), exposed
/// through GetFlags.
/// </summary>
internal sealed class FlagsRecord2 : RecordBase3
{
    private LineBreakMode flags;

    public LineBreakMode GetFlags()
    {
        return flags;
    }

    private void SetFlags(LineBreakMode value)
    {
        flags = value;
    }

	protected override void ReadFlags()
	{
		SetFlags((LineBreakMode)eprf().ReadUInt16());
	}
}
