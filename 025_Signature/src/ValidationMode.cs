/// <summary>
/// Fixed set of four validation modes, each a shared static instance, with a text description per
/// mode. LicenseManager passes its mode, Full by default, to the subscription service settings.
/// </summary>
internal sealed class ValidationMode {
    private ModeKind mode;
    private ValidationMode(ModeKind kind) {
        Mode(kind);
    }
    public static ValidationMode Basic = new ValidationMode(ModeKind.Basic);
    public static ValidationMode Standard = new ValidationMode(ModeKind.Standard);
    public static ValidationMode Advanced = new ValidationMode(ModeKind.Advanced);
    public static ValidationMode Full = new ValidationMode(ModeKind.Full);
    public ModeKind Mode() {
        return mode;
    }
    public void Mode(ModeKind value) {
        mode = value;
    }
    /// <summary>
    /// Standard and Advanced return the same text. Any kind outside the four raises
    /// NotSupportedException.
    /// </summary>
    public string Describe() {
        switch (Mode()) {
        case ModeKind.Basic:
            return GetBasicDescription();
        case ModeKind.Standard:
            return StringDecryptor.GetString(-2029195831);
        case ModeKind.Advanced:
            return StringDecryptor.GetString(-2029195831);
        case ModeKind.Full:
            return StringDecryptor.GetString(-2029196002);
        default:
            throw new System.NotSupportedException(StringDecryptor.GetString(-2029195982));
        }
    }
    private static string GetBasicDescription() {
        return StringDecryptor.GetString(-2029195949);
    }
}
