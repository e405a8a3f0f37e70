/// <summary>
/// A DefaultedDictionary keyed by strings, built with or without a default value.
/// </summary>
internal sealed class NamedDictionary<TValue> : DefaultedDictionary<string, TValue> {
    public NamedDictionary() {
    }

    public NamedDictionary(TValue defaultValue) : base(defaultValue) {
    }
}
