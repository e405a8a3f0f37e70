/// <summary>
/// Mutable holder for a selector record, its raw text and an important flag. As a ByteValueProvider
/// it always reports 1, whatever its fields hold.
/// </summary>
internal sealed class SelectorContext : ByteValueProvider
{
    private StateRecord selector;
    private string rawText;
    private bool isImportant;

    public SelectorContext() { }

    public StateRecord GetSelector() { return this.selector; }
    public void SetSelector(StateRecord value) { this.selector = value; }

    public string GetRawText() { return this.rawText; }
    public void SetRawText(string value) { this.rawText = value; }

    public bool GetIsImportant() { return this.isImportant; }
    public void SetIsImportant(bool value) { this.isImportant = value; }

    public override byte GetValue() { return 1; }
}
