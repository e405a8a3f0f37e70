/// <summary>
/// Resource whose five construction values all come from the string table.
/// </summary>
internal sealed class DefaultDocumentFormat : ResourceBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DefaultDocumentFormat"/> class.
    /// </summary>
    internal DefaultDocumentFormat()
        : base(StringTable2.Lookup(-2076442027),
               StringTable2.Lookup(-2076438561),
               StringTable2.Lookup(-2076438915),
               StringTable2.Lookup(-2076442353),
               StringTable2.Lookup(-2076442157))
    {
    }
}
