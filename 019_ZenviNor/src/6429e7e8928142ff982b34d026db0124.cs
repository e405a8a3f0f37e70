/// <summary>
/// Holds a mutable name, an object value of any type and a RecordKind6 tag, each read and replaced
/// through a plain getter and setter with no checks.
/// </summary>
internal sealed class NameValuePair {
    private string name;
    private object value;
    private RecordKind6 kind;

    public string GetName() => this.name;

    public void SetName(string newName) => this.name = newName;

    public object GetValue() => this.value;

    public void SetValue(object newValue) => this.value = newValue;

    public RecordKind6 GetKind() => this.kind;

    public void SetKind(RecordKind6 newKind) => this.kind = newKind;
}
