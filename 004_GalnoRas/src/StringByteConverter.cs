/// <summary>
/// Encodes a string through the base class XorEncode using one fixed key.
/// </summary>
internal sealed class StringByteConverter : SerializerBase<StringByteConverter>
{
  internal override byte[] EncodeString(string value)
  {
    var key = 113;
    return SerializerBase<StringByteConverter>.XorEncode(key, value);
  }
}
