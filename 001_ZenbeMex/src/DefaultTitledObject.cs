/*
 * Named item whose fixed name is a string-table entry passed to NamedItemBase2.
 */
using ZenbeMex;

internal sealed class DefaultTitledObject : NamedItemBase2
{
    internal DefaultTitledObject() : base(StringTable2.Lookup(-2076441900))
    {
    }
}
