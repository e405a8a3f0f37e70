/// <summary>
/// See TripleKeyBase.
/// </summary>
internal sealed class NamedOptionSet : TripleKeyBase
{
    /// <summary>
    /// Passes four looked-up strings to TripleKeyBase; their order decides which base parameter
    /// receives each one.
    /// </summary>
    internal NamedOptionSet() : base(StringTable2.Lookup(-2076440274), StringTable2.Lookup(-2076440234), StringTable2.Lookup(-2076440208), StringTable2.Lookup(-2076440308))
    {
    }
}
