/// <summary>
/// Holds a STEP constant whose text is interned in one table shared by all instances, so only the
/// id is stored. ToString adds a resource-string prefix before the text.
/// </summary>
internal sealed class StringConstant : IndexRange2 {
    /// <summary>
    /// Stays -1 until SetText runs in the constructor.
    /// </summary>
    private int textId = -1;
    public StringConstant(string text, int start, int end) : base(start, end) {
        SetText(text);
    }
    private static readonly ResourceTable3 TextTable = new ResourceTable3();
    public string GetText() {
        return TextTable.GetString(textId);
    }
    public void SetText(string text) {
        TextTable.GetOrAddId(text, out textId);
    }
    public override StepTokenKind CreateHandle() {
        return StepTokenKind.ConstantValue;
    }
    public override string ToString() {
        return ResourceStrings2.GetString(-923329230) + GetText();
    }
}
