/*
 * Gives an indexed view over a contiguous segment of either a plain array or another slice,
 * checking each index against the slice length and shifting it by the slice's start. Reads and
 * writes go straight through to the backing storage, so a change made through a slice is seen by
 * the source and by every other slice over it. Slices can nest: a nested slice adds its own start
 * and hands the index to its parent, which adds its start in turn.
 */
using System;

/// <summary>
/// Array-backed vector that is a projection of a segment of another vector.
/// </summary>
class ArraySlice<T0> {
    /// <summary>
    /// The array constructor sets only this field and the slice constructor sets only
    /// OriginalAdapter; isVectorAdapter relies on exactly one of them being set.
    /// </summary>
    private T0[] OriginalArray;
    private ArraySlice<T0> OriginalAdapter;
    private int Start;
    private int Length;
    public ArraySlice(T0[] array, int start, int length) {
        if (start + length > array.Length) {
            throw new IndexOutOfRangeException();
        }
        OriginalArray = array;
        Start = start;
        Length = length;
    }

    public ArraySlice(ArraySlice<T0> adapter, int start, int length) {
        if (start + length > adapter.GetLength()) {
            throw new IndexOutOfRangeException();
        }
        OriginalAdapter = adapter;
        Start = start;
        Length = length;
    }

    public int GetLength()
    {
        return Length;
    }

    /// <summary>
    /// Returns true when the slice is backed by an array and false when it is backed by another
    /// slice.
    /// </summary>
    private bool isVectorAdapter() {
        if (OriginalArray != null) {
            return true;
        }

        if (OriginalAdapter != null) {
            return false;
        }

        throw new InvalidOperationException();
    }

    public T0 this[int index] {
        get {
            if (index < 0 || index >= Length) {
                throw new IndexOutOfRangeException();
            }

            if (isVectorAdapter()) {
                return OriginalArray[Start + index];
            }

            // Example: a slice starting at 2 over a slice starting at 3 over an array maps index 1
            // to parent index 3, and then to array index 6.
            return OriginalAdapter[Start + index];
        }
        set {
            if (index < 0 || index >= Length) {
                throw new IndexOutOfRangeException();
            }

            if (isVectorAdapter()) {
                OriginalArray[Start + index] = value;
                return;
            }

            OriginalAdapter[Start + index] = value;
        }
    }

    /// <summary>
    /// Returns copy of the vector as T0 array
    /// </summary>
    public T0[] ToArray() {
        T0[] tmp = new T0[Length];
        if (isVectorAdapter()) {
            // Copies Length elements starting at Start, so the result is the slice alone and not
            // the whole backing array.
            Array.Copy(OriginalArray, Start, tmp, 0, Length);
        } else {
            throw new NotSupportedException();
        }

        return tmp;
    }
}
