/// <summary>
/// Pair of a name and a value string, both set once in the constructor.
/// </summary>
internal sealed class NamePair {
    private string name;
    private string value;
    public NamePair(string name, string value) {
        this.name = name;
        this.value = value;
    }
    public string Name() {
        return name;
    }
    public string Value() {
        return value;
    }
}
