/// <summary>
/// Contract tied to a code page that encodes chars to bytes and decodes bytes to chars.
/// </summary>
internal interface ITextCodec
{
  int GetCodePage();

  byte[] Encode(char[] chars);

  char[] Decode(byte[] bytes);
}
