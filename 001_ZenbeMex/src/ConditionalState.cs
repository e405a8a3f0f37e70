/// <summary>
/// Finds a text direction, 1 for right-to-left and 0 otherwise, from the values before a named
/// position in an attribute set. It scans backward to the nearest value whose last strong character
/// decides. For the source set given at construction, results are cached per index, so later
/// lookups stop at the first cached entry. Reset marks all entries as unknown (-1).
/// </summary>
internal sealed class ConditionalState {
    private readonly IAttributeSet source;
    private readonly int[] cachedDirections;
    internal ConditionalState(ZenbeMex.MailMerging.MailMerge mailMerge, IAttributeSet source) {
        int count = source.Count;
        if (count < 0) {
            ThrowInvalidSource();
        }
        this.source = source;
        // Lookups only read indexes below the requested one, so count-1 slots suffice. The cache
        // is null when count is 0 or 1.
        cachedDirections = count > 1 ? new int[count - 1] : null;
        Reset();
    }
    private static void ThrowInvalidSource() {
        throw new System.InvalidOperationException(StringTable2.Lookup(-2076974194));
    }
    internal void Reset() {
        if (cachedDirections == null) {
            return;
        }
        for (int i = 0; i < cachedDirections.Length; i++) {
            cachedDirections[i] = -1;
        }
    }
    internal int GetPrecedingDirection(IAttributeSet set, string name, bool enabled) {
        if (!enabled) {
            return -1;
        }
        int index = set.IndexOf(name);
        if (!PathHelpers.IsValidIndex(set, index)) {
            ThrowInvalidSource();
        }
        return this.GetPrecedingDirection(set, index);
    }
    /// <summary>
    /// Walks backward while the direction is unknown (-1), using the cache only for the source set.
    /// If index 0 is reached still unknown, the result is 0. Example: values "abc", null, lookup at
    /// index 2: index 1 gives -1, index 0 ends in 'c' giving 0, and slots 0 and 1 are cached as 0.
    /// </summary>
    private int GetPrecedingDirection(IAttributeSet set, int index) {
        int direction = -1;
        int current = index;
        while (direction == -1 && current != 0) {
            current--;
            if ((object)set == (object)source) {
                direction = cachedDirections[current];
                if (direction != -1) {
                    break;
                }
            }
            object value;
            if (!set.TryGetAt(current, out value)) {
                ThrowInvalidSource();
            }
            direction = GetDirection(value);
        }
        if (direction == -1) {
            direction = 0;
        }
        if ((object)set == (object)source && cachedDirections != null) {
            for (int i = current; i < index; i++) {
                cachedDirections[i] = direction;
            }
        }
        return direction;
    }
    /// <summary>
    /// Scans from the last character. Right-to-left or Arabic letters give 1; left-to-right or a
    /// paragraph separator gives 0. Null, DBNull or no deciding character gives -1.
    /// </summary>
    private static int GetDirection(object value) {
        if (value == null || System.Convert.IsDBNull(value)) {
            return -1;
        }
        string text = value.ToString();
        for (int i = text.Length - 1; i >= 0; i--) {
            BidiClass bidiClass = BidiClassifier.GetClass(text[i]);
            if (bidiClass == BidiClass.RightToLeft || bidiClass == BidiClass.ArabicLetter) {
                return 1;
            }
            if (bidiClass == BidiClass.LeftToRight || bidiClass == BidiClass.ParagraphSeparator) {
                return 0;
            }
        }
        return -1;
    }
}
