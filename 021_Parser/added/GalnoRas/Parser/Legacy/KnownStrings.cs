namespace GalnoRas.Parser.Legacy
{
    /// <summary>
    /// Strings the legacy formatters share.
    /// </summary>
    internal static class KnownStrings
    {
        /// <summary>
        /// The line-wrap marker at the end of a text item (the current formatters test for "\n" there).
        /// </summary>
        internal const string LineWrapping = "\n";
    }
}
