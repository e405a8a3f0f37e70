/*
 * Maps option values 0 to 3 to display labels for a protect/memo/rating setting. The table is
 * static and shared by all instances.
 */
using System.Collections.Generic;
#pragma warning disable
sealed class MemoOptionLabels : EnumValueInterpreter3<int>
{
    #region Fields

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    static readonly Dictionary<int, string> labels = new Dictionary<int, string>{
        { 0, "Protect (hold:record memo)" },
        { 1, "Record memo (protect:disable)" },
        { 2, "Play memo (hold:record memo)" },
        { 3, "Rating (protect/memo:disable)" }
    };

    #endregion
}
