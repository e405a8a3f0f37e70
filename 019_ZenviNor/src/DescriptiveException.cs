/// <summary>
/// Puts the detail after a fixed prefix in the base message and returns the bare detail as its key.
/// </summary>
internal sealed class DescriptiveException : PropertyBase
{
    private readonly string detail;

    public DescriptiveException(string detail)
        : base("MemoryStreamReadingException: " + detail)
    {
        this.detail = detail;
    }

    public override object Key()
    {
        return detail;
    }
}
