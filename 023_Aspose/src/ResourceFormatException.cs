/// <summary>
/// An exception whose message is a format string fetched from ResourceCache, filled with the
/// character code's ToString and the given text. It can also wrap an inner exception.
/// </summary>
internal sealed class ResourceFormatException : ParseException
{
    public ResourceFormatException(CharCode code, string text)
        : base(ResourceFormatException.BuildMessage(code, text))
    {
    }

    public ResourceFormatException(CharCode code, string text, System.Exception inner)
        : base(ResourceFormatException.BuildMessage(code, text), inner)
    {
    }

    private static string BuildMessage(CharCode code, string text)
    {
        return string.Format(ResourceCache.Lookup(596732162), code.ToString(), text);
    }
}
