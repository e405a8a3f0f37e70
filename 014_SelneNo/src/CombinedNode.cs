/// <summary>
/// A color data node of kind 31 holding two typed records; Combine pairs them, and the label joins
/// their text forms with a separator from the string table.
/// </summary>
internal sealed class CombinedNode : ColorData {
    internal TypedRecord FirstOperand;
    internal TypedRecord SecondOperand;
    public CombinedNode(TypedRecord first, TypedRecord second) : base(31) {
        FirstOperand = first;
        SecondOperand = second;
    }
    public static CombinedNode Create(TypedRecord first, TypedRecord second) {
        return new CombinedNode(first, second);
    }
    public override AwrPair Combine() {
        return AwrPair.Create(FirstOperand, SecondOperand);
    }
    /// <summary>
    /// FirstOperand must be non-null; when SecondOperand is null the separator is left out too,
    /// giving just the first text.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetLabel() {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.Append(FirstOperand.qsc());
        if (SecondOperand != null) {
            builder.Append(StringTable.GetString(1522931482) + SecondOperand.qsc());
        }
        return builder.ToString();
    }
    /// <summary>
    /// The label is read-only: setting it always throws StatusException with code 15.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override void SetLabel(string value) {
        throw new StatusException((ushort)15);
    }
}
