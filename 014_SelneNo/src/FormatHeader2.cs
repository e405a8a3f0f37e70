/// <summary>
/// Wraps a value node and reads the value at index 1 once, at construction, as an int format
/// version; Create is the only entry point.
/// </summary>
internal sealed class FormatHeader2 : ValueNodeBase
{
    private readonly int formatVersion;

    private FormatHeader2(ValueBase source)
        : base(source)
    {
        this.formatVersion = (int)this.AsValueNode().ReadValue(1);
    }

    internal static FormatHeader2 Create(ValueBase source)
    {
        return new FormatHeader2(source);
    }

    public int GetFormatVersion()
    {
        return this.formatVersion;
    }
}
