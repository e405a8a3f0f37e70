/// <summary>
/// Builds a FilteredSelector from a name alone, fixing the remaining arguments.
/// </summary>
internal abstract class ArchiveEntryBase : FilteredSelector
{
    protected ArchiveEntryBase(string name)
        : base(name, false, null, ArrayHelper3.Empty)
    {
    }
}
