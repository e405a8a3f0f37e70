/// <summary>
/// Holds one parse error's fields. ToMessage reads only kind, offset and token, formatting the
/// offset alone when kind is 2 and the offset with the token otherwise.
/// </summary>
internal sealed class ParseErrorInfo
{
    internal int kind;

    internal int flags;

    internal int offset;

    internal string token;

    internal string detail;

    internal byte[] payload;

    internal string ToMessage()
    {
        if (kind == 2)
        {
            return string.Format(StringTable.cgza(1247798440), offset);
        }

        return string.Format(StringTable.cgza(1247798468), offset, token);
    }
}
