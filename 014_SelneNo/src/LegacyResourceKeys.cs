/// <summary>
/// Static string keys decoded from integer codes when the type initializes, plus two fixed integer
/// sizes; the name and alias use one code.
/// </summary>
[Tag]
internal sealed class LegacyResourceKeys
{
    public static readonly string BackupName = StringDecoder.DecodeString(312607342);

    public static readonly string BackupAlias = StringDecoder.DecodeString(312607342);

    public static readonly string BackupKey = StringDecoder.DecodeString(312607308);

    public static readonly int BackupWidth = 26;

    public static readonly int BackupHeight = 11;
}
