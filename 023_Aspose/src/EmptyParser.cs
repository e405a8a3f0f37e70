/// <summary>
/// Reports every string as known and returns a default ParseResult for any input.
/// </summary>
internal sealed class EmptyParser
{
    public EmptyParser()
    {
    }

    internal static bool IsUnknown(string value)
    {
        return false;
    }

    internal static ParseResult Unknown(string value)
    {
        return default(ParseResult);
    }
}
