/*
 * Maps integer codes to display labels; the table is static, so every instance shares one copy,
 * and the debugger attribute hides it from watch windows.
 */
using System.Diagnostics;
using System.Collections.Generic;

internal sealed class CameraTypeTable : EnumValueInterpreter3<int>
{
    #region Fields        
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    private static readonly System.Collections.Generic.Dictionary<int, string> table = new System.Collections.Generic.Dictionary<int, string>()
    {
        { 0x00, "n/a" },
        { 0xF8, "EOS High-end" },
        { 0xFA, "Compact" },
        { 0xFC, "EOS Mid-range" },
        { 0xFF, "DV Camera" }
    };
    #endregion
}
