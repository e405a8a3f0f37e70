namespace GalnoRas.Parser.Legacy
{
    /// <summary>
    /// The legacy parser's localized messages, so that their callers compile. Their resource is absent:
    /// it holds no text, and every message is null (the exception then gives its own default message).
    /// </summary>
    internal static class ParserLocalizer
    {
        internal static string StructuredHandlerArgumentException
        {
            get { return null; }
        }
    }
}
