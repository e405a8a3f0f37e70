internal sealed partial class TextFormFieldSignature2 : GalnoRas.Signature.Domain.FormFieldSignature {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string text;
    public string GetText() {
        return text;
    }
    public void SetText(string value) {
        text = value;
    }
    /// <summary>
    /// Base equality must hold first. The other object must then be a TextFormFieldSignature2 whose
    /// text matches by ordinal string comparison.
    /// </summary>
    public override bool Equals(object obj) {
        bool result = base.Equals(obj);
        if (result) {
            TextFormFieldSignature2 other = obj as TextFormFieldSignature2;
            result = other != null && GetText() == other.GetText();
        }
        return result;
    }
    /// <summary>
    /// Text is left out of the hash. Signatures that differ only in text share a hash code, and
    /// Equals still tells them apart.
    /// </summary>
    public override int GetHashCode() {
        return base.GetHashCode();
    }
    /// <summary>
    /// The clone is created with the same Name, gets the base properties through CopyProperties,
    /// and then copies the text.
    /// </summary>
    public override object Clone() {
        TextFormFieldSignature2 clone = new TextFormFieldSignature2(Name);
        CopyProperties(this, clone);
        clone.SetText(GetText());
        return clone;
    }
    protected override object GetValue() {
        return GetText();
    }
    /// <summary>
    /// A null value leaves the text as an empty string. Any other value is stored as its ToString
    /// result.
    /// </summary>
    protected override void SetValue(object value) {
        SetText(string.Empty);
        if (value != null) {
            SetText(value.ToString());
        }
    }
    /// <summary>
    /// Builds a rich text box on the given page and rectangle, named from the page number and
    /// index. The same text is set as both the rich and the plain value.
    /// </summary>
    internal override DraneZo.Forms.Field CreateField(GalnoRas.Signature.Options.SignOptions options, DraneZo.Page page, DraneZo.Rectangle rectangle, int index) {
        DraneZo.Forms.RichTextBoxField field = new DraneZo.Forms.RichTextBoxField(page, rectangle);
        string fieldName = GetNumberedName(page.Number, index);
        ((DraneZo.Annotations.Annotation)field).Name = fieldName;
        field.RichTextValue = GetText();
        ((DraneZo.Forms.Field)field).Value = GetText();
        return field;
    }
}
