/*
 * Thirty-three names over thirty-two numbers: Slot00 to Slot31 map directly to 0 to 31, and Slot32
 * repeats 31 instead of giving 32.
 */
using System.Diagnostics;

/// <summary>
/// An int outside 0 to 31 still casts to SlotIndex without error; Enum.IsDefined is the test for
/// whether it matches a name.
/// </summary>
internal enum SlotIndex : int {
    /// <summary>
    /// Slot00 is zero and so is the value default(SlotIndex) holds.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot00 = 0,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot01 = 1,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot02 = 2,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot03 = 3,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot04 = 4,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot05 = 5,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot06 = 6,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot07 = 7,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot08 = 8,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot09 = 9,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot10 = 10,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot11 = 11,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot12 = 12,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot13 = 13,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot14 = 14,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot15 = 15,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot16 = 16,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot17 = 17,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot18 = 18,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot19 = 19,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot20 = 20,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot21 = 21,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot22 = 22,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot23 = 23,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot24 = 24,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot25 = 25,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot26 = 26,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot27 = 27,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot28 = 28,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot29 = 29,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot30 = 30,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot31 = 31,
    /// <summary>
    /// Slot32 has the value 31, like Slot31, so (int)SlotIndex.Slot32 is 31, the two compare equal,
    /// they cannot both be switch case labels, ToString on 31 returns one name only, and
    /// Enum.GetValues lists 31 twice for 33 entries.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Slot32 = 31,
}
