/*
 * Static table that maps the setting codes 0, 1 and 2 to display text. Code 0 reads Auto; codes 1
 * and 2 list fixed or automatic shutter speeds that differ by camera model.
 */
using System.Diagnostics;

internal sealed class ShutterSpeedTable : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly System.Collections.Generic.Dictionary<int, string> descriptions = new System.Collections.Generic.Dictionary<int, string>()
    {
        [0] = "Auto",
        [1] = "1/250 Fixed 1/200 Fixed(450D and 1000D) 1/300 Fixed(1D Mark III and 1Ds Mark III) 1/300-1/60 Auto(1D Mark IV) 1/200-1/60 Auto(5D Mark II, 5D Mark III, 500D, 550D, 600D and 1100D)",
        [2] = "1/250 Fixed(50D, 60D and 7D) 1/300 Fixed(1D Mark IV) 1/200 Fixed(5D Mark II, 5D Mark III, 500D, 550D, 600D and 1100D"
    };
}
