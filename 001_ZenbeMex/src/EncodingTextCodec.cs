/*
 * Adapts a System.Text.Encoding to TextDecoder; Decode and DecodeLenient both use
 * Encoding.GetString, so they behave identically.
 */
using System.Text;

internal sealed class EncodingTextCodec : TextDecoder
{
  private readonly Encoding encoding;

  public EncodingTextCodec(Encoding encoding)
  {
    this.encoding = encoding;
  }

  public override string DecodeLenient(byte[] bytes)
  {
    return this.encoding.GetString(bytes);
  }

  public override int GetCodeUnitCount(int codePoint)
  {
    return this.encoding.GetByteCount(CharAppender.FromCodePoint(codePoint));
  }

  public override string Decode(byte[] bytes)
  {
    return this.DecodeLenient(bytes);
  }
}
