/// <summary>
/// Section entry named from the string table whose Write reads no data. It only moves the reader to
/// cglm + 2 when the reader is positioned elsewhere.
/// </summary>
internal sealed class SectionWriter : AttributeBase
{
    private ushort reserved;

    internal SectionWriter(long offset, int length) : base(offset, length)
    {
    }

    internal override string GetName()
    {
        return StringTable.GetString(1522869256);
    }

    internal override void Write(BigEndianReader5 reader)
    {
        if (reader.GetPosition() != cglm + 2u)
        {
            reader.Seek(cglm + 2u);
        }
    }
}
