/// <summary>
/// An outside-immutable triple of strings, built only through Create. The second string falls back
/// to a fixed decoded default when null; the first and third are stored as given, null included.
/// </summary>
internal sealed class LocalizedText {
    private string primary;
    private string secondary;
    private string tertiary;

    private LocalizedText(string primary, string secondary, string tertiary) {
        this.primary = primary;
        this.secondary = secondary ?? StringDecoder.DecodeString(312697934);
        this.tertiary = tertiary;
    }

    internal static LocalizedText Create(string primary, string secondary, string tertiary) {
        return new LocalizedText(primary, secondary, tertiary);
    }

    public string GetPrimary() { return primary; }

    public string GetSecondary() { return secondary; }

    public string GetTertiary() { return tertiary; }
}
