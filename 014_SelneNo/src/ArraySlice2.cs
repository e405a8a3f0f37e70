/// <summary>
/// A view over a range of an existing array: BeginIndex and Length select the range, and the
/// indexer maps slice index i to OriginalArray[BeginIndex + i] after checking i against Length. The
/// copy helpers move data between the backing array and other arrays or slices. The backing array
/// is held by reference, so writes through the slice and through the array see each other, while
/// Duplicate copies into new storage. Only the three JsonProperty-marked properties take part in
/// Newtonsoft serialization, as the opt-in mode requires.
/// </summary>
[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class ArraySlice2<T> : System.Collections.Generic.IEnumerable<T>, System.Collections.IEnumerable
{
    private T[] originalArray;

    private int beginIndex;

    private int length;

    public ArraySlice2(T[] array, int begin, int count)
    {
        // Only a null array is rejected; begin and count are stored as given.
        if (array == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312983849));
        }

        OriginalArray = array;
        BeginIndex = begin;
        Length = count;
    }

    [Newtonsoft.Json.JsonPropertyAttribute]
    public T[] OriginalArray
    {
        get
        {
            return originalArray;
        }

        private set
        {
            originalArray = value;
        }
    }

    [Newtonsoft.Json.JsonPropertyAttribute]
    public int BeginIndex
    {
        get
        {
            return beginIndex;
        }

        private set
        {
            beginIndex = value;
        }
    }

    [Newtonsoft.Json.JsonPropertyAttribute]
    public int Length
    {
        get
        {
            return length;
        }

        private set
        {
            length = value;
        }
    }

    public T this[int index]
    {
        get
        {
            return GetAt(index);
        }

        set
        {
            SetAt(index, value);
        }
    }

    public void CopyToArray(T[] destination, int destinationIndex, int count)
    {
        if (destination == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312983868));
        }

        // Reading starts at the slice's beginning, and count, not Length, decides how many
        // elements are copied; Array.Copy throws if either range runs past its array.
        System.Array.Copy(OriginalArray, BeginIndex, destination, destinationIndex, count);
    }

    public void CopyFromSegment(ArraySlice2<T> source, int offset, int count)
    {
        if (source == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312983859));
        }

        // offset is relative to this slice's start: with BeginIndex 4 and offset 2, the source
        // slice's first element lands at OriginalArray[6].
        source.CopyToArray(OriginalArray, BeginIndex + offset, count);
    }

    public void CopyFromArray(T[] source, int offset, int count)
    {
        if (source == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312983750));
        }

        System.Array.Copy(source, 0, OriginalArray, BeginIndex + offset, count);
    }

    public ArraySlice2<T> Duplicate()
    {
        // The whole backing array is copied, not just the slice, so the new instance keeps the
        // same BeginIndex and Length over separate storage.
        T[] copy = new T[OriginalArray.Length];
        System.Array.Copy(OriginalArray, copy, copy.Length);
        return new ArraySlice2<T>(copy, BeginIndex, Length);
    }

    public void ClearRange()
    {
        System.Array.Clear(OriginalArray, BeginIndex, Length);
    }

    public System.Collections.Generic.IEnumerator<T> GetEnumerator()
    {
        return new SubArrayEnumerator<T>(this);
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    private void CheckIndex(int index)
    {
        // Valid indexes run from 0 to Length - 1; with Length 3, index 3 throws even when the
        // backing array is longer.
        if (index < 0 || index >= Length)
        {
            throw new System.IndexOutOfRangeException(string.Format(StringDecoder.DecodeString(312983773), (object)Length));
        }
    }

    private T GetAt(int index)
    {
        CheckIndex(index);
        return OriginalArray[BeginIndex + index];
    }

    private void SetAt(int index, T value)
    {
        CheckIndex(index);
        OriginalArray[BeginIndex + index] = value;
    }
}
