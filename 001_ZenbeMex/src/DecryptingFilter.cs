/// <summary>
/// Wraps a four-part sequence as a named item: the third part names it, the second supplies the
/// digest bytes and the fourth holds the encrypted key data. DecryptContent decodes that data with
/// a codec chosen by the algorithm id, builds a key from the result and wraps it, turning cipher
/// and document failures into BaseException.
/// </summary>
internal sealed class DecryptingFilter
    : NamedItem
{
  private FourElementSequence sequence;

  internal DecryptingFilter(FourElementSequence sequence, IRecordReader reader)
    : base(sequence.GetThird(), reader)
  {
    this.sequence = sequence;
    Digest = new DigestRecord();
    KeyInfo keyInfo = sequence.GetSecond();
    Digest.SetDigest(keyInfo.GetValue().GetBytes());
  }

  public override DecryptionResult DecryptContent(ICipherParameters2 parameters)
  {
    try
    {
      byte[] data = sequence.GetFourth().GetBytes();
      ITextCodec codec = CodecFactory.Create(Algorithm.GetAlgorithm().GetId());
      codec.Configure(false, parameters);
      KeyMaterial6 key = KeyFactory.CreateKey(GetKeyDescriptor(), codec.Decode(data, 0, data.Length));
      return WrapKey(key);
    }
    catch (CipherException2 exc)
    {
      // The caught exception is kept as the inner exception.
      throw new BaseException("[2013On-ShamandEventShmostThingM]", exc);
    }
    catch (DocumentException3 exc)
    {
      throw new BaseException("[2014Still-anxiousLiveinhopeforShtimulatingReplyShsoon]", exc);
    }
  }
}
