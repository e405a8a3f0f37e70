/// <summary>
/// IResultProvider extension that decodes byte arrays and exposes a CharsetKey and an
/// IStreamAccessor.
/// </summary>
internal interface IDataCodec : IResultProvider
{
  byte[] Decode(byte[] data);

  CharsetKey GetCharsetKey();

  IStreamAccessor GetStreamAccessor();
}
