using System.Collections.Generic;

/// <summary>
/// Class that enumerates the flash values.
/// </summary>
internal sealed class FlashModeNames : EnumValueInterpreter3<int>
{
    /// <summary>
    /// Map of flash value code to name.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> FlashValues = new Dictionary<int, string>
{
    { -1, "n/a" },
    { 0, "Off" },
    { 1, "Auto" },
    { 2, "On" },
    { 3, "Red-eye reduction" },
    { 4, "Slow-sync" },
    { 5, "Red-eye reduction (Auto)" },
    { 6, "Red-eye reduction (On)" },
    { 16, "External flash" }
};
}
