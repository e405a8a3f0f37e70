/// <summary>
/// Two CombineHash overloads add seed times 31 to a value's hash, with null giving 0, and
/// SequenceHash folds each item's hash into an accumulator that starts at 1.
/// </summary>
internal static class HashHelper2 {

    internal static int CombineHash(int seed, object value) {
        var hash = value?.GetHashCode() ?? 0;
        if (0 != seed) {
            // A zero seed leaves the hash unchanged; seed 2 with value 5 gives 5 + 62 = 67.
            hash += seed * (31);
        }
        return hash;
    }

    internal static int CombineHash(int seed, int value) {
        var hash = value;
        if (0 != seed) {
            hash += seed * (31);
        }
        return hash;
    }

    internal static int SequenceHash(System.Collections.IEnumerable items) {
        int hash = 1;
        object item;
        if (null == items) throw new System.ArgumentNullException(StringTable.buhs(-1669533160));
        foreach (var entry in items) {
            item = entry;
            int itemHash;
            itemHash = (item == null) ? 0 : item.GetHashCode();
            // Items 3 then 4 give 1*31+3 = 34, then 34*31+4 = 1058.
            hash = hash * 31 + itemHash;
        }
        return hash;
    }
}
