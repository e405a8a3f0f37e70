/// <summary>
/// Static string keys and two integer constants. KeySecondary and KeyTertiary decode the same
/// identifier, so they hold equal values.
/// </summary>
[Tag]
internal sealed class LookupKeys2 {
    public static readonly string KeyPrimary = StringDecoder.DecodeString(312607308);
    public static readonly string KeySecondary = StringDecoder.DecodeString(312607342);
    public static readonly string KeyTertiary = StringDecoder.DecodeString(312607342);
    public static readonly int Offset = 26;
    public static readonly int Length = 11;
}
