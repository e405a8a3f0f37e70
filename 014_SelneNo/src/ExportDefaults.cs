/// <summary>
/// Static export constants: three keys decoded from ids, where DefaultKey and TypeNameKey come from
/// the same id and so hold equal strings, plus two fixed integers.
/// </summary>
[Tag]
internal sealed class ExportDefaults
{
  public static readonly string DefaultKey = StringDecoder.DecodeString(312607342);
  public static readonly string TypeNameKey = StringDecoder.DecodeString(312607342);
  public static readonly string PathKey = StringDecoder.DecodeString(312607308);
  public static readonly int ColorDepth = 26;
  public static readonly int Channels = 11;
}
