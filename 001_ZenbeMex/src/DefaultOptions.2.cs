/// <summary>
/// Archive entry whose constructor only passes one looked-up string to its base.
/// </summary>
internal sealed class DefaultOptions : ArchiveEntryBase
{
    internal DefaultOptions()
        : base(StringTable2.Lookup(-2076440125))
    {
    }
}
