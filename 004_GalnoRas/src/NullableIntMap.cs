/*
 * Maps int keys to optional int values over a Dictionary. Reading a missing key gives null, and
 * assigning null removes the key, so only non-null values are ever stored.
 */
using System.Collections.Generic;

internal sealed class NullableIntMap {
    private readonly Dictionary<int, int?> values;

    public NullableIntMap() {
        values = new Dictionary<int, int?>();
    }

    public int? this[int index] {
        get {
            if (!values.ContainsKey(index)) {
                return null;
            }
            return values[index];
        }
        set {
            if (!value.HasValue) {
                values.Remove(index);
            } else {
                values[index] = value;
            }
        }
    }

    public void Clear() {
        values.Clear();
    }
}
