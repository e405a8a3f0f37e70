/// <summary>
/// Passes five fixed StringTable2 strings to the ResourceBase constructor and adds nothing else.
/// </summary>
internal sealed class DefaultSchema2 : ResourceBase
{
    internal DefaultSchema2()
        : base(StringTable2.Lookup(-2076936594), StringTable2.Lookup(-2076431879), StringTable2.Lookup(-2076441863), StringTable2.Lookup(-2076431914), StringTable2.Lookup(-2076441945))
    {
    }
}
