/// <summary>
/// Keeps a one-to-one mapping between left and right values in two dictionaries, one keyed each
/// way, so either side can be found from the other. Add checks a pair against both maps before
/// writing to both, which keeps the maps in step; TryGetRight reads only the forward map and
/// TryGetLeft only the reverse one. The two-comparer constructor passes the same string-table
/// message for both duplicate cases.
/// </summary>
internal sealed class BiDictionary<T0, T1>
{
    private readonly System.Collections.Generic.IDictionary<T0, T1> forward;
    private readonly System.Collections.Generic.IDictionary<T1, T0> reverse;
    /// <summary>
    /// Format strings given to KeyComparisons.Format, with the conflicting value, when Add rejects
    /// a left or right key.
    /// </summary>
    private readonly string leftDuplicateMessage, rightDuplicateMessage;

    public BiDictionary()
        : this(System.Collections.Generic.EqualityComparer<T0>.Default, System.Collections.Generic.EqualityComparer<T1>.Default)
    { }

    public BiDictionary(System.Collections.Generic.IEqualityComparer<T0> leftComparer, System.Collections.Generic.IEqualityComparer<T1> rightComparer)
        : this(leftComparer, rightComparer, StringTable.DecodeString(2109216470), StringTable.DecodeString(2109216470))
    { }

    public BiDictionary(System.Collections.Generic.IEqualityComparer<T0> leftComparer, System.Collections.Generic.IEqualityComparer<T1> rightComparer,
        string leftMessage, string rightMessage)
    {
        forward = new System.Collections.Generic.Dictionary<T0, T1>(leftComparer);

        reverse = new System.Collections.Generic.Dictionary<T1, T0>(rightComparer);
        leftDuplicateMessage = leftMessage;
        rightDuplicateMessage = rightMessage;
    }

    /// <summary>
    /// Both sides are checked before either dictionary is written, so a throw leaves the two
    /// dictionaries consistent. Adding a pair that already exists gets past both checks and leaves
    /// the mapping unchanged.
    /// </summary>
    public void Add(T0 left, T1 right)
    {
        // With the pair (a, 1) stored, Add(a, 2) fails here, Add(b, 1) passes here but fails the
        // next check, and Add(a, 1) passes both.
        if (forward.TryGetValue(left, out var existingRight) && !existingRight.Equals(right))
        {
            throw new System.ArgumentException(KeyComparisons.Format(leftDuplicateMessage, System.Globalization.CultureInfo.InvariantCulture, left));
        }

        if (reverse.TryGetValue(right, out var existingLeft) && !existingLeft.Equals(left))
        {
            throw new System.ArgumentException(KeyComparisons.Format(rightDuplicateMessage, System.Globalization.CultureInfo.InvariantCulture, right));
        }

        // Both writes are indexer assignments, so re-adding an existing pair overwrites it with
        // the same values instead of throwing.
        forward[left] = right;
        reverse[right] = left;
    }

    public bool TryGetRight(T0 left,
        [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out T1 right)
        => forward.TryGetValue(left, out right);

    public bool TryGetLeft(T1 right,
        [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out T0 left)
        => reverse.TryGetValue(right, out left);
}
