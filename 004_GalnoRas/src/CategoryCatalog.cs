/*
 * Maps the integer category codes 0 and 1 to fixed label strings through a static lookup table.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class CategoryCatalog : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> _categories = new Dictionary<int, string>
    {
        { 0, "Ec-N, R" },
        { 1, "Ec-A,B,C,CII,CIII,D,H,I,L" }
    };
}
