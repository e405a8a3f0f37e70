/// <summary>
/// Attribute holding an optional string, returned by GetStringValue; ToString gives that string, or
/// the base attribute text when it is null or empty.
/// </summary>
internal sealed class StringValueAttribute : System.Attribute {
    private readonly string value;

    public StringValueAttribute() {
        value = null;
    }

    public StringValueAttribute(string value) {
        this.value = value;
    }

    public string GetStringValue() {
        return value;
    }

    public override string ToString() {
        if (!string.IsNullOrEmpty(value)) {
            return value;
        }

        return base.ToString();
    }
}
