/*
 * Builds a named attribute set from four string-table entries and keeps no other state.
 */
using System.Linq;

internal sealed class FallbackStyle : NamedAttributeBuilder
{
    internal FallbackStyle()
        : base(StringTable2.Lookup(-2076429064), StringTable2.Lookup(-2076442475), StringTable2.Lookup(-2076442517), StringTable2.Lookup(-2076442441))
    {
    }
}
