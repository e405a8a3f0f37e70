/*
 * An error type whose title is a fixed string-table entry.
 */
using System.Runtime.CompilerServices;

internal sealed class FormatError : TitledBase
{
    internal FormatError() : base(StringTable2.Lookup(-2076439643))
    {
    }
}
