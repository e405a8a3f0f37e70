/// <summary>
/// Holds one public uint Flags field and has no behaviour.
/// </summary>
internal sealed class FlaggedValue2
{
    public uint Flags;

    public FlaggedValue2()
    {
    }
}
