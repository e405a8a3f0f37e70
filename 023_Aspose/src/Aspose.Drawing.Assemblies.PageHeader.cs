/// <summary>
/// Record built from another RecordBase4 passed to the base constructor. It adds an unsigned 16-bit
/// code and a signed 16-bit level, each with its own get and set pair.
/// </summary>
internal sealed class PageHeader : RecordBase4
{
    private ushort code;
    private short level;

    internal PageHeader(RecordBase4 source) : base(source) {
    }

    internal ushort GetCode()
    {
        return code;
    }

    internal void SetCode(ushort value)
    {
        code = value;
    }

    internal short GetLevel()
    {
        return level;
    }

    internal void SetLevel(short value)
    {
        level = value;
    }
}
