/// <summary>
/// Returns a new AcdsRecordItem each time a codec is requested.
/// </summary>
[TagAttribute]
internal sealed class KwnFactory : ICodecProvider
{
  public ObjectContainer GetCodec()
  {
    return new AcdsRecordItem();
  }
}
