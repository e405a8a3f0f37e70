/// <summary>
/// Small enumeration utilities. ToArrayCounted copies a sequence into an array and reports how many
/// slots hold items, because the returned array can be longer than that count when the source is
/// not an ICollection&lt;T&gt;.
/// </summary>
internal static class EnumeratorHelper {
    private const int MaxArrayLength = 0x7FFFFFC7;

    /// <summary>
    /// Taking the enumerator by ref lets Reset act on a struct enumerator in place rather than on a
    /// copy.
    /// </summary>
    internal static void ResetEnumerator<T>(ref T enumerator) where T : System.Collections.IEnumerator {
        enumerator.Reset();
    }

    internal static System.Collections.Generic.IEnumerator<T> EmptyEnumerator<T>() {
        return ((System.Collections.Generic.IEnumerable<T>)System.Array.Empty<T>()).GetEnumerator();
    }

    internal static T[] ToArrayCounted<T>(System.Collections.Generic.IEnumerable<T> source, out int count) {
        System.Collections.Generic.ICollection<T> collection = source as System.Collections.Generic.ICollection<T>;
        if (collection != null) {
            int size = collection.Count;
            // An empty collection falls through to the shared empty array with a count of 0.
            if (size != 0) {
                T[] items = new T[size];
                collection.CopyTo(items, 0);
                count = size;
                return items;
            }
        } else {
            using (System.Collections.Generic.IEnumerator<T> enumerator = source.GetEnumerator()) {
                if (enumerator.MoveNext()) {
                    T[] buffer = new T[4];
                    buffer[0] = enumerator.Current;
                    int used = 1;
                    while (enumerator.MoveNext()) {
                        if (used == buffer.Length) {
                            // Capacity doubles from 4 (4, 8, 16, ...). The unsigned comparison
                            // also catches a doubling that overflowed to a negative int. Past the
                            // cap, growth falls back to MaxArrayLength, or to one extra slot when
                            // the buffer is already that long.
                            int newSize = used << 1;
                            if ((uint)newSize > MaxArrayLength) {
                                newSize = MaxArrayLength <= used ? used + 1 : MaxArrayLength;
                            }
                            System.Array.Resize(ref buffer, newSize);
                        }
                        buffer[used++] = enumerator.Current;
                    }
                    count = used;
                    return buffer;
                }
            }
        }
        count = 0;
        return System.Array.Empty<T>();
    }
}
