/// <summary>
/// A MergeResult built either from up to four values and a border pair collected into a
/// DecorationSet, or from an existing set wrapped in a FieldCode2 with a fixed string.
/// </summary>
internal sealed class CompositeNode8 : MergeResult {
    internal CompositeNode8(Value2 first, Value2 second, Value2 third, Value2 fourth, BorderPair pair) : base(BuildDecorations(first, second, third, fourth, pair)) {
    }
    internal CompositeNode8(DecorationSet decorations) : base(new FieldCode2(StringTable.GetString(1247617904), decorations)) {
    }
    /// <summary>
    /// Null values are skipped and a non-null pair adds both of its members in order, so an
    /// all-null call gives an empty set.
    /// </summary>
    private static DecorationSet BuildDecorations(Value2 first, Value2 second, Value2 third, Value2 fourth, BorderPair pair) {
        DecorationSet decorations = new DecorationSet();
        if (first != null) {
            decorations.Add(first);
        }
        if (second != null) {
            decorations.Add(second);
        }
        if (third != null) {
            decorations.Add(third);
        }
        if (fourth != null) {
            decorations.Add(fourth);
        }
        if (pair != null) {
            decorations.Add(pair.GetFirst());
            decorations.Add(pair.GetSecond());
        }
        return decorations;
    }
}
