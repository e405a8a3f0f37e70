/// <summary>
/// Builds a character sequence in a caller-supplied buffer or a pooled array. When full, it moves
/// into a larger array rented from a shared pool and returns its previous pooled array. position
/// counts the characters written, and chars is the current buffer. ToString and TryCopyTo call
/// Dispose, which returns the pooled array and resets the builder to its default, empty state. As a
/// ref struct it can live only on the stack.
/// </summary>
internal ref struct PooledCharBuilder {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private char[] pooledArray;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private SpanView<char> chars;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int position;
    public PooledCharBuilder(SpanView<char> initialBuffer) {
        pooledArray = null;
        chars = initialBuffer;
        position = 0;
    }
    public PooledCharBuilder(int initialCapacity) {
        pooledArray = BufferPool3<char>.Shared().clya(initialCapacity);
        chars = (SpanView<char>)pooledArray;
        position = 0;
    }
    public int Length() {
        return position;
    }
    public void SetLength(int length) {
        position = length;
    }
    public int Capacity() {
        return chars.Length();
    }
    public void EnsureCapacity(int capacity) {
        // The unsigned compare treats the request as needing growth only above the current buffer
        // length. The shortfall passed to Grow is measured from position.
        if ((uint)capacity > (uint)chars.Length()) {
            Grow(capacity - position);
        }
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public ref char this[int index] {
        get {
            return ref chars[index];
        }
    }
    public override string ToString() {
        string result = chars.Slice(0, position).ToString();
        Dispose();
        return result;
    }
    public SpanView<char> RawChars() {
        return chars;
    }
    /// <summary>
    /// With terminate, a '\0' is written just past the content without advancing position. The
    /// returned slice excludes it, but the buffer holds it.
    /// </summary>
    public ItemList<char> AsItemList(bool terminate) {
        if (terminate) {
            EnsureCapacity(Length() + 1);
            chars[Length()] = '\0';
        }
        return (ItemList<char>)chars.Slice(0, position);
    }
    public ItemList<char> AsItemList() {
        return (ItemList<char>)chars.Slice(0, position);
    }
    public ItemList<char> AsItemList(int start) {
        return (ItemList<char>)chars.Slice(start, position - start);
    }
    public ItemList<char> AsItemList(int start, int length) {
        return (ItemList<char>)chars.Slice(start, length);
    }
    public bool TryCopyTo(SpanView<char> destination, out int charsWritten) {
        if (chars.Slice(0, position).TryCopyTo(destination)) {
            charsWritten = position;
            Dispose();
            return true;
        }
        charsWritten = 0;
        Dispose();
        return false;
    }
    /// <summary>
    /// Grows if needed, moves the tail right by count, then fills the gap. Example: "abcd" with
    /// Insert(1, 'x', 2) moves "bcd" to index 3, giving "axxbcd".
    /// </summary>
    public void Insert(int index, char value, int count) {
        if (position > chars.Length() - count) {
            Grow(count);
        }
        int remaining = position - index;
        chars.Slice(index, remaining).CopyTo(chars.Slice(index + count));
        chars.Slice(index, count).Fill(value);
        position += count;
    }
    public void Insert(int index, string text) {
        if (text == null) {
            return;
        }
        int count = text.Length;
        if (position > chars.Length() - count) {
            Grow(count);
        }
        int remaining = position - index;
        chars.Slice(index, remaining).CopyTo(chars.Slice(index + count));
        FontResolver.AsItemList(text).CopyTo(chars.Slice(index));
        position += count;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public void Append(char value) {
        int pos = position;
        SpanView<char> buffer = chars;
        // One unsigned compare covers both a negative position and one at or past the end.
        if ((uint)pos < (uint)buffer.Length()) {
            buffer[pos] = value;
            position = pos + 1;
            return;
        }
        GrowAndAppend(value);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public void Append(string text) {
        if (text == null) {
            return;
        }
        int pos = position;
        // Single-character strings that fit are written directly; all other cases go through
        // AppendSlow.
        if (text.Length == 1 && (uint)pos < (uint)chars.Length()) {
            chars[pos] = text[0];
            position = pos + 1;
            return;
        }
        AppendSlow(text);
    }
    private void AppendSlow(string text) {
        int pos = position;
        if (pos > chars.Length() - text.Length) {
            Grow(text.Length);
        }
        FontResolver.AsItemList(text).CopyTo(chars.Slice(pos));
        position += text.Length;
    }
    public void Append(char value, int count) {
        if (position > chars.Length() - count) {
            Grow(count);
        }
        SpanView<char> target = chars.Slice(position, count);
        for (int i = 0; i < target.Length(); i++) {
            target[i] = value;
        }
        position += count;
    }
    public unsafe void Append(char* value, int length) {
        if (position > chars.Length() - length) {
            Grow(length);
        }
        SpanView<char> target = chars.Slice(position, length);
        for (int i = 0; i < target.Length(); i++) {
            target[i] = *value++;
        }
        position += length;
    }
    public void Append([ArgumentAttribute] ItemList<char> value) {
        if (position > chars.Length() - value.GetLength()) {
            Grow(value.GetLength());
        }
        value.CopyTo(chars.Slice(position));
        position += value.GetLength();
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public SpanView<char> AppendSpan(int length) {
        int origPos = position;
        if (origPos > chars.Length() - length) {
            Grow(length);
        }
        position = origPos + length;
        return chars.Slice(origPos, length);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void GrowAndAppend(char value) {
        Grow(1);
        Append(value);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void Grow(int additionalCapacity) {
        // The new size is the larger of the needed size and double the current length, with the
        // doubling capped at 2147483591. Example: length 16, position 16, one more char gives
        // max(17, 32) = 32. An empty initial buffer gives max(1, 0) = 1.
        int newCapacity = (int)System.Math.Max((uint)(position + additionalCapacity), System.Math.Min((uint)(chars.Length() * 2), 2147483591u));
        char[] newArray = BufferPool3<char>.Shared().clya(newCapacity);
        chars.Slice(0, position).CopyTo((SpanView<char>)newArray);
        // The builder switches to the new array before the old one goes back, so it never keeps a
        // reference to a returned array.
        char[] toReturn = pooledArray;
        pooledArray = newArray;
        chars = (SpanView<char>)newArray;
        if (toReturn != null) {
            BufferPool3<char>.Shared().clyb(toReturn, false);
        }
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public void Dispose() {
        char[] toReturn = pooledArray;
        // All fields are cleared first, so a second Dispose finds no array and returns nothing.
        this = default(PooledCharBuilder);
        if (toReturn != null) {
            BufferPool3<char>.Shared().clyb(toReturn, false);
        }
    }
}
