/*
 * Keeps a fixed private table that maps eight integer alignment codes to readable labels, several
 * of them naming combinations such as Left+Center.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class AlignmentNames : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> names = new Dictionary<int, string>()
    { { 12288, "None (MF)" }, { 12289, "Right" }, { 12290, "Center" }, { 12291, "Center+Right" }, { 12292, "Left" }, { 12293, "Left+Right" }, { 12294, "Left+Center" }, { 12295, "All" } };
}
