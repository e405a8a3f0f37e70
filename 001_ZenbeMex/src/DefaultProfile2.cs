/// <summary>
/// Configures a CompoundFilter with four fixed strings taken from StringTable2.
/// </summary>
internal sealed class DefaultProfile2 : CompoundFilter
{
    internal DefaultProfile2() : base(StringTable2.Lookup(-2076429624), StringTable2.Lookup(-2076439111), StringTable2.Lookup(-2076439144), StringTable2.Lookup(-2076439078))
    {
    }
}
