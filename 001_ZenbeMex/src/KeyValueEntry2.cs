/// <summary>
/// Pairs a fixed key with a value that can be replaced; the constructor sets the first value
/// through SetValue.
/// </summary>
internal sealed class KeyValueEntry2 {
    private readonly string key;
    private string value;
    internal KeyValueEntry2(string key, string value) {
        this.key = key;
        SetValue(value);
    }
    internal string GetKey() {
        return key;
    }
    internal string GetValue() {
        return value;
    }
    internal void SetValue(string value) {
        this.value = value;
    }
}
