/// <summary>
/// Keeps parsed text unchanged and formats it into a resource template on output, using the same
/// string GetName returns when the text is null or empty. Accept changes nothing in the document.
/// </summary>
internal sealed class TextValueProperty : NumericFormatBase {
    private string value;

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() {
        return ResourceStrings2.GetString(-922801157);
    }

    public override int IndexOf(string text) {
        value = text;
        return 0;
    }

    public override void Accept(IDocumentState state) {
    }

    public override string ToString() {
        string format = ResourceStrings2.GetString(-922801591);
        string text = string.IsNullOrEmpty(value) ? ResourceStrings2.GetString(-922801157) : value;
        return string.Format(format, text);
    }
}
