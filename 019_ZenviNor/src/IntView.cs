/// <summary>
/// Presents a byte array as a sequence of 32-bit ints without copying, using a start byte offset
/// and an int count. Element i lives at bytes startOffset + 4*i and is read and written through
/// ByteConverter2. Views from Wrap and operator + share the caller's array, so writes through one
/// view show in every other view over that array. Allocate, Filled and Resize create fresh arrays.
/// </summary>
internal sealed class IntView : System.Collections.Generic.IEnumerable<int>, System.Collections.IEnumerable
{
    private readonly int count;
    internal readonly byte[] data;
    private readonly int startOffset;

    private IntView(byte[] array, int offset, int length)
    {
        count = length;
        data = array;
        startOffset = offset;
    }

    /// <summary>
    /// Count is 0, so enumeration yields nothing and ToString lists no values.
    /// </summary>
    public static readonly IntView Empty = Wrap(new byte[0]);
    public int GetLength()
    {
        return count;
    }

    public static IntView Allocate(int size)
    {
        // Allocates four bytes per int; for example, size 3 gives a 12-byte array.
        byte[] newArray = new byte[size * 4];
        return new IntView(newArray, 0, size);
    }

    public static IntView Wrap(byte[] array)
    {
        return Wrap(array, 0, array.Length);
    }

    public static IntView Wrap(byte[] array, int offset, int length)
    {
        // The byte length is divided by 4, rounding down: 10 bytes give 2 ints, and the last 2
        // bytes are not addressed.
        return new IntView(array, offset, length >> 2);
    }

    public byte[] GetBytes() { return data; }

    public int GetByteLength()
    {
        return count * 4;
    }

    /// <summary>
    /// Has no bounds check of its own. An index past count still reads or writes the backing array
    /// if that position exists there.
    /// </summary>
    public int this[int index]
    {
        get { return (int)ByteConverter2.dvar(data, startOffset + index * 4); }
        set { ByteConverter2.dvav(data, startOffset + index * 4, (uint)value); }
    }

    public System.Collections.Generic.IEnumerator<int> GetEnumerator() { return new Enumerator2(this); }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

    /// <summary>
    /// Moves the start forward by i ints and shrinks the count by i. For example, a view of 5 ints
    /// plus 2 starts 8 bytes later and holds 3 ints. Adding 0 returns the same instance.
    /// </summary>
    public static IntView operator +(IntView view, int i)
    {
        if (i == 0) { return view; }
        return new IntView(view.data, view.startOffset + i * 4, view.count - i);
    }

    /// <summary>
    /// Array.Copy starts both arrays at index 0, whatever startOffset either view has.
    /// </summary>
    public void CopyTo(IntView other, int size)
    {
        System.Array.Copy(data, other.data, size * 4);
    }

    private sealed class Enumerator2 : System.Collections.Generic.IEnumerator<int>
    {
        private int position;
        private int current;
        private IntView owner;

        public Enumerator2(IntView owner)
        {
            this.owner = owner;
        }

        public int Current { get { return current; } }

        object System.Collections.IEnumerator.Current { get { return current; } }

        public void Dispose() { }

        public bool MoveNext()
        {
            // Reads through the indexer, so the enumerator follows the view's offset. Current
            // keeps its last value once the end is reached.
            if (position >= owner.count) { return false; }
            this.current = owner[position++];
            return true;
        }

        /// <summary>
        /// Resets only the position; Current stays at the last value read until MoveNext runs
        /// again.
        /// </summary>
        public void Reset() { position = 0; }
    }

    public override string ToString()
    {
        var sb = new System.Text.StringBuilder();
        sb.AppendFormat(ResourceStrings2.GetString(-923343756), GetLength());
        sb.Append('{');
        // Shows at most 10 values. For 25 ints, it prints 10 and then the trailing marker string.
        var shown = System.Math.Min(count, 10);
        for (var i = 0; i < shown; i++)
        {
            if (i != 0) { sb.Append(ResourceStrings2.GetString(-923333588)); }
            sb.Append(this[i]);
        }

        if (count > shown) { sb.Append(ResourceStrings2.GetString(-923580445)); }
        sb.Append('}');
        return sb.ToString();
    }

    public static IntView Filled(int size, int fillValue)
    {
        var result = Allocate(size);
        for (var i = 0; i < size; i++)
        {
            result[i] = fillValue;
        }

        return result;
    }

    public static IntView Resize(IntView other, int size)
    {
        // Returns the same instance when the length already matches. Otherwise it allocates a new
        // array and copies min(old, new) ints: resizing 6 to 4 keeps 4, and 4 to 6 keeps 4 and
        // leaves 2 zeros. A null input gives an all-zero view.
        if (other != null && other.GetLength() == size) { return other; }
        IntView result = Allocate(size);
        if (size != 0)
        {
            // Copy the minimum-sized span.
            if (other != null && other.GetLength() > 0) { other.CopyTo(result, System.Math.Min(other.GetLength(), size)); }
        }

        return result;
    }
}
