/// <summary>
/// Reads certificate revocation lists from bytes or a stream, accepting PEM text or DER, including
/// a signed-data container that carries several CRLs. The parser keeps state per stream: after
/// reading a container it holds the inner CRL collection and a cursor, so repeated
/// ReadRevocationList calls on the same stream return one CRL each and then null. Passing a
/// different stream resets that state. ReadRevocationLists calls ReadRevocationList until it
/// returns null. Failures other than ark are rethrown as ark carrying the original exception text.
/// </summary>
internal sealed class RevocationListParser
{
  private static readonly PemReader2 pemReader = new PemReader2("CRL");
  private readonly bool lazyEvaluate;
  private Asn1Collection signedCrls;
  private int signedCrlIndex;
  private System.IO.Stream currentStream;

  public RevocationListParser(bool lazyEvaluate) => this.lazyEvaluate = lazyEvaluate;

  private RevocationList ReadPemRevocationList(System.IO.Stream inStream)
  {
    EncodableSequence seq = (EncodableSequence) RevocationListParser.pemReader.tia(inStream);
    return seq != null ? this.CreateRevocationList(CertificateList2.GetInstance((object) seq)) : (RevocationList) null;
  }

  private RevocationList ReadDerRevocationList(Asn1InputStream input)
  {
    EncodableSequence seq = (EncodableSequence) input.ccgp();
    // A sequence of two or more elements that starts with the signed-data identifier is treated as
    // a container. Its tagged content is parsed, the CRL collection is kept, and the first entry
    // is returned.
    if (seq.GetCount() > 1 && seq[0] is ObjectIdentifier && seq[0].Equals((object) ObjectIdentifiers5.SignedData))
    {
      this.signedCrls = TaggedSequence3.FromObject((object) EncodableSequence.FromParser((Asn1TaggedObject) seq[1], true)).OptionalSecond();
      return this.ReadNextSignedRevocationList();
    }
    return this.CreateRevocationList(CertificateList2.GetInstance((object) seq));
  }

  private RevocationList ReadNextSignedRevocationList()
  {
    if (this.signedCrls == null || this.signedCrlIndex >= this.signedCrls.GetCount())
      return (RevocationList) null;
    Asn1Collection crls = this.signedCrls;
    int index = this.signedCrlIndex;
    this.signedCrlIndex = index + 1;
    return this.CreateRevocationList(CertificateList2.GetInstance((object) crls[index]));
  }

  protected RevocationList CreateRevocationList(CertificateList2 certificateList) => new RevocationList(certificateList);

  public RevocationList ReadRevocationList(byte[] input)
  {
    // Each call wraps the bytes in a new stream, which resets the per-stream state, so a container
    // yields only its first CRL through this overload.
    return this.ReadRevocationList((System.IO.Stream) new System.IO.MemoryStream(input, false));
  }

  public System.Collections.ICollection ReadRevocationLists(byte[] input)
  {
    return this.ReadRevocationLists((System.IO.Stream) new System.IO.MemoryStream(input, false));
  }

  public RevocationList ReadRevocationList(System.IO.Stream inStream)
  {
    if (inStream == null)
      throw new System.ArgumentNullException(nameof (inStream));
    if (!inStream.CanRead)
      throw new System.ArgumentException("inStream must be read-able", nameof (inStream));
    if (this.currentStream != null)
    {
      if ((object) this.currentStream != (object) inStream)
      {
        this.currentStream = inStream;
        this.signedCrls = (Asn1Collection) null;
        this.signedCrlIndex = 0;
      }
    }
    else
    {
      this.currentStream = inStream;
      this.signedCrls = (Asn1Collection) null;
      this.signedCrlIndex = 0;
    }
    try
    {
      // Once the container is used up, this call returns null and clears the state, so the next
      // call parses the stream again.
      if (this.signedCrls != null)
      {
        if (this.signedCrlIndex != this.signedCrls.GetCount())
          return this.ReadNextSignedRevocationList();
        this.signedCrls = (Asn1Collection) null;
        this.signedCrlIndex = 0;
        return (RevocationList) null;
      }
      PushBackStream pushBackStream = new PushBackStream(inStream);
      // The first byte is read to choose the format and is then pushed back, so the chosen parser
      // sees the input from its start.
      int tag = ((System.IO.Stream) pushBackStream).ReadByte();
      if (tag < 0)
        return (RevocationList) null;
      pushBackStream.__naa9b36814f3b7a6ace63065a(tag);
      // 48 (0x30) is the DER tag of a SEQUENCE; any other first byte is treated as PEM text.
      if (tag != 48)
        return this.ReadPemRevocationList((System.IO.Stream) pushBackStream);
      Asn1InputStream input = this.lazyEvaluate ? (Asn1InputStream) new ComparisonItemFactory((System.IO.Stream) pushBackStream) : new Asn1InputStream((System.IO.Stream) pushBackStream);
      return this.ReadDerRevocationList(input);
    }
    catch (ark e)
    {
      throw e;
    }
    catch (System.Exception ex)
    {
      throw new ark(ex.ToString());
    }
  }

  public System.Collections.ICollection ReadRevocationLists(System.IO.Stream inStream)
  {
    System.Collections.IList collection = EnvironmentHelpers.NewList();
    RevocationList revocationList;
    while ((revocationList = this.ReadRevocationList(inStream)) != null)
      collection.Add((object) revocationList);
    return collection;
  }
}
