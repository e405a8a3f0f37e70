/// <summary>
/// Holds format constants that the static constructor sets once, before first use. extensionAlias
/// and mimeTypeName are decoded from the same code, so they hold equal strings.
/// </summary>
[Tag]
internal sealed class FormatConstants {
    public static readonly string defaultExtension;
    public static readonly string extensionAlias;
    public static readonly string mimeTypeName;
    public static readonly int labelWidth;
    public static readonly int labelHeight;
    static FormatConstants() {
        defaultExtension = StringDecoder.DecodeString(312607308);
        extensionAlias = StringDecoder.DecodeString(312607342);
        mimeTypeName = StringDecoder.DecodeString(312607342);
        labelWidth = 26;
        labelHeight = 11;
    }
}
