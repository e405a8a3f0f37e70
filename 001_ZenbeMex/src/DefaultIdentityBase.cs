/*
 * A CompoundFilter built only from four fixed string-table entries; it adds no members.
 */
using System.Drawing.Text;

internal sealed class DefaultIdentityBase : CompoundFilter
{
    internal DefaultIdentityBase()
        : base(StringTable2.Lookup(-2076442051), StringTable2.Lookup(-2076438940), StringTable2.Lookup(-2076438915), StringTable2.Lookup(-2076438909))
    {
    }
}
