/*
 * Decodes byte arrays into strings with the Encoding given at construction.
 */
using System.Text;

#nullable enable
internal sealed class EncodingDecoder : StringEncoder
{
  private readonly Encoding encoding;

  public EncodingDecoder(Encoding encoding) => this.encoding = encoding;

  public override string DecodeBytes(byte[] data) => this.encoding.GetString(data);
}
