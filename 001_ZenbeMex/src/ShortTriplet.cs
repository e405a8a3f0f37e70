/*
 * Immutable value type holding three Int16 values. It can be built directly, from three ints
 * narrowed by casts, or from a flat array read three entries at a time. Its fields are hidden from
 * the debugger's variable view.
 */
using System.Diagnostics;

/// <summary>
/// Represents a triplet of Int16 values.
/// </summary>
internal struct ShortTriplet
{
    /// <summary>
    /// Declaration order, which sets a struct's default sequential layout, puts SecondValue first,
    /// while the constructors still take first, second, third.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly short SecondValue;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly short FirstValue;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly short ThirdValue;

    public ShortTriplet(short first, short second, short third)
    {
        FirstValue = first;
        SecondValue = second;
        ThirdValue = third;
    }

    /// <summary>
    /// Each int is cast to short, which in an unchecked context keeps the low 16 bits, so 40000
    /// becomes -25536.
    /// </summary>
    public ShortTriplet(int first, int second, int third)
      : this((short)first, (short)second, (short)third)
    {
    }

    public static ShortTriplet FromArray(short[] values, int index)
    {
        // Triplet n starts at offset 3n, so index 2 reads values[6], values[7] and values[8]. An
        // index past the end throws IndexOutOfRangeException.
        int offset = index * 3;
        return new ShortTriplet(values[offset], values[offset + 1], values[offset + 2]);
    }
}
