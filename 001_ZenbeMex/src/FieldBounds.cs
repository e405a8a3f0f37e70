/// <summary>
/// Immutable record of a field's begin and end positions, its context entry and field reference,
/// and two optional sequence fields. The sequence numbers are not stored; each call to
/// StartSequenceIndex or EndSequenceIndex evaluates the sequence again through the resolver, so the
/// results can change if the resolver's state changes.
/// </summary>
internal sealed class FieldBounds {
    private readonly int beginIndex;
    private readonly int endIndex;
    private readonly FieldEntry context;
    private readonly ZenbeMex.Fields.FieldXE fieldRef;
    private readonly ZenbeMex.Fields.FieldSeq startSequence;
    private readonly ZenbeMex.Fields.FieldSeq endSequence;
    private readonly IFieldResolver resolver;
    internal FieldBounds(int begin, int end, ZenbeMex.Fields.FieldSeq startSeq, ZenbeMex.Fields.FieldSeq endSeq, FieldEntry entry, ZenbeMex.Fields.FieldXE field, SequenceFieldEvaluator evaluator) {
        // The evaluator is kept only through the IFieldResolver interface and is used solely for
        // evaluating sequences.
        resolver = evaluator;
        beginIndex = begin;
        endIndex = end;
        startSequence = startSeq;
        context = entry;
        fieldRef = field;
        endSequence = endSeq;
    }
    internal int BeginIndex() {
        return beginIndex;
    }
    internal int EndIndex() {
        return endIndex;
    }
    internal int StartSequenceIndex() {
        return GetSequenceValue(startSequence);
    }
    internal int EndSequenceIndex() {
        return GetSequenceValue(endSequence);
    }
    /// <summary>
    /// An end index of -1 means the field has no end.
    /// </summary>
    internal bool HasEnd() {
        return !(EndIndex() == -1);
    }
    /// <summary>
    /// True when begin equals end, including the case where both are -1.
    /// </summary>
    internal bool IsCollapsed() {
        return BeginIndex() == EndIndex();
    }
    internal FieldEntry GetContext() {
        return context;
    }
    internal ZenbeMex.Fields.FieldXE GetFieldRef() {
        return fieldRef;
    }
    private int GetSequenceValue(ZenbeMex.Fields.FieldSeq sequence) {
        // A missing sequence counts as 0 rather than failing.
        if (sequence == null) {
            return 0;
        }
        FieldResult result = resolver.Evaluate(sequence);
        // A failed evaluation that returns null also gives 0, so callers cannot tell it apart from
        // a real 0.
        if (result == null) {
            return 0;
        }
        // Casting to int drops any fractional part, so a result of 3.9 becomes 3.
        return (int)result.GetNumber();
    }
}
