/// <summary>
/// Wraps each of the three given memory streams, in parameter order, in its own ByteWriter at
/// construction. The getters return those same writers every time, so all callers of a getter share
/// one writer instance.
/// </summary>
internal sealed class StreamPartSet
{
    private readonly ByteWriter primary;

    private readonly ByteWriter secondary;

    private readonly ByteWriter tertiary;

    internal StreamPartSet(System.IO.MemoryStream documentMemoryStream, System.IO.MemoryStream themeMemoryStream, System.IO.MemoryStream doc2MemoryStream)
    {
        primary = new ByteWriter(documentMemoryStream);
        secondary = new ByteWriter(themeMemoryStream);
        tertiary = new ByteWriter(doc2MemoryStream);
    }

    internal ByteWriter GetPrimary()
    {
        return primary;
    }

    internal ByteWriter GetSecondary()
    {
        return secondary;
    }

    internal ByteWriter GetTertiary()
    {
        return tertiary;
    }
}
