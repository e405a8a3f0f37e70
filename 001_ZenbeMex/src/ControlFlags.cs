using System;

[System.Flags]
internal enum ControlFlags : uint
{
    /// <summary>
    /// All false, except that AutoSize default is true.
    /// </summary>
    None = 0x00000,

    TabStop = 0x00001,
    Visible = 0x00002,
    Default = 0x00004,
    Cancel = 0x00008,
    /// <summary>
    /// Persist object using stream (instead of property bag).
    /// </summary>
    Streamed = 0x00010,
    AutoSize = 0x00020,
    /// <summary>
    /// Unused1, Reserved1 and Unused2 are multi-bit masks (bits 6–7, 10–12 and 14–17), so HasFlag
    /// on them is true only when all their bits are set.
    /// </summary>
    Unused1 = 0x000C0,
    PreserveHeight = 0x00100,
    FitToParent = 0x00200,
    Reserved1 = 0x01C00,
    SelectChild = 0x02000,
    Unused2 = 0x3C000,
    /// <summary>
    /// If the object is full-screen, allow its child controls to be seen.
    /// </summary>
    PromoteControls = 0x40000,
}
