/// <summary>
/// Declares abstract counting, validity and value-conversion operations for subclasses to supply.
/// It also provides two helpers that move a non-negative value to the next or previous slot within
/// its group of three, leaving negative values unchanged.
/// </summary>
internal abstract class ValueSource2
{
    public abstract int GetCount();

    public abstract int GetCapacity();

    public abstract int GetItemSize(int value);

    public abstract bool IsValid(int value);

    public abstract int ComputeNext(int value);

    public abstract int ComputePrevious(int value);

    public abstract int ScaleValue(int value);

    public abstract int ShiftValue(int value);

    public abstract int ReadValue(int value);

    public abstract int WriteValue(int value);

    public static int RemainderMod3(int value) {
        return value % 3;
    }

    /// <summary>
    /// Cycles forward inside each group of three: 0→1, 1→2, 2→0, then 3→4, 4→5, 5→3.
    /// </summary>
    public int AdjustToMultipleOfThree(int value) {
        if (value < 0) return value;
        int next = value + 1;
        if (RemainderMod3(next) != 0) {
            return next;
        }
        return next - 3;
    }

    /// <summary>
    /// Cycles backward inside each group of three: 0→2, 1→0, 2→1, then 3→5.
    /// </summary>
    public int ComputeOffset(int value) {
        if (value < 0) {
            return value;
        }
        if (RemainderMod3(value) == 0) {
            return value + 2;
        }
        else {
            return value - 1;
        }
    }
}
