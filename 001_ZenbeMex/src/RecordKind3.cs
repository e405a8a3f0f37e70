/*
 * Record kinds keyed by explicit values that all fit in 16 bits. In hex, most group heads sit on a
 * multiple of 0x100 (Small 0x100, Medium 0x200, Wide 0x300, Tall 0x400, Dense 0x600, Compact
 * 0x700, Full 0x800, Reserved 0x900), and their Alt members add 1, 2 or 3 in the low byte. A few
 * members fall outside that pattern, and Mask covers all sixteen low bits.
 */
using ZenbeMex.Fields;

/// <summary>
/// The values are not sequential, so each one comes from its literal and none follows from member
/// order; an edited number changes which kind that value names.
/// </summary>
internal enum RecordKind3
{
    /// <summary>
    /// Empty = 0 is default(RecordKind3).
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Empty = 0,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Small = 256,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Medium = 512,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    MediumAlt = 513,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Wide = 768,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    WideAlt = 769,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    WideAltTwo = 770,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    WideAltThree = 771,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Tall = 1024,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    TallAlt = 1025,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    TallAltTwo = 1026,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    TallAltThree = 1027,

    /// <summary>
    /// No member lies between TallAltThree (1027, 0x403) and Dense (1536, 0x600), so 0x500 has no
    /// group.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Dense = 1536,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    DenseAlt = 1537,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    DenseAltTwo = 1538,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    DenseAltThree = 1539,

    /// <summary>
    /// Packed = 1540 is 0x604, which continues the Dense run (0x600 to 0x603) rather than starting
    /// a new multiple of 0x100. PackedAlt and PackedAltTwo reach 0x606.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Packed = 1540,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    PackedAlt = 1541,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    PackedAltTwo = 1542,

    /// <summary>
    /// Sparse = 1616 is 0x650, so its low byte is 0x50 instead of 0x00. SparseAlt through
    /// SparseAltFive run up to 1621 (0x655).
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Sparse = 1616,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    SparseAlt = 1617,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    SparseAltTwo = 1618,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    SparseAltThree = 1619,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    SparseAltFour = 1620,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    SparseAltFive = 1621,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Compact = 1792,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    CompactAlt = 1793,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    CompactAltTwo = 1794,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Full = 2048,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    FullAlt = 2049,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    FullAltTwo = 2050,

    /// <summary>
    /// Reserved = 2304 is 0x900 and has no Alt members.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Reserved = 2304,

    /// <summary>
    /// Extended (4096, 0x1000) and Maximum (32768, 0x8000) each set a single bit above the low
    /// twelve bits.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Extended = 4096,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Maximum = 32768,

    /// <summary>
    /// Mask = 65535 = 0xFFFF, and every member here is at most 0xFFFF, so value &amp; Mask returns
    /// any member unchanged; for example, 1617 &amp; 65535 = 1617.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Mask = 65535
}
