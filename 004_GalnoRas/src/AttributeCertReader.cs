/*
 * Reads attribute certificates from a stream, one per call to ReadCertificate, in DER or PEM form.
 * A DER SignedData structure is unpacked into a set of entries, and later calls on the same stream
 * return those entries one by one before the stream is read again. The current stream, the pending
 * set and its index are shared state, and they are reset whenever a different stream is passed in.
 * ReadAllFromStream calls ReadCertificate until it returns null.
 */
using System;
using System.Collections;
using System.IO;

#nullable disable
internal sealed class AttributeCertReader
{
  /// <summary>
  /// One static instance is used by every reader.
  /// </summary>
  private static readonly PemReader2 pemReader = new PemReader2("ATTRIBUTE CERTIFICATE");
  /// <summary>
  /// Entries taken from a SignedData structure; while this is set, calls on the same stream return
  /// its entries instead of reading the stream.
  /// </summary>
  private Asn1Collection signedDataSet;
  private int signedDataIndex;
  private Stream currentStream;

  private IDateFieldSet ReadDerCertificate(Asn1InputStream input)
  {
    EncodableSequence sequence = (EncodableSequence) input.ccgp();
    // The structure is taken as SignedData only if it has at least two elements and the first is
    // the SignedData identifier. Element 1 is then parsed as the tagged content.
    if (sequence.GetCount() > 1 && sequence[0] is ObjectIdentifier && sequence[0].Equals((object) ObjectIdentifiers5.SignedData))
    {
      this.signedDataSet = TaggedSequence3.FromObject((object) EncodableSequence.FromParser((Asn1TaggedObject) sequence[1], true)).OptionalFirst();
      return this.ReadNextFromSignedData();
    }
    return (IDateFieldSet) new mpq(TripleValue.FromObject((object) sequence));
  }

  private IDateFieldSet ReadNextFromSignedData()
  {
    if (this.signedDataSet != null)
    {
      while (this.signedDataIndex < this.signedDataSet.GetCount())
      {
        AsnEncodable item = this.signedDataSet[this.signedDataIndex++];
        // Only tagged entries whose Size is 2 are decoded. Other entries are skipped, but the
        // index still moves past them.
        if (item is Asn1TaggedObject && ((Asn1TaggedObject) item).Size() == 2)
          return (IDateFieldSet) new mpq(TripleValue.FromObject((object) EncodableSequence.FromParser((Asn1TaggedObject) item, false)));
      }
    }
    return (IDateFieldSet) null;
  }

  private IDateFieldSet ReadPemCertificate(Stream input)
  {
    EncodableSequence sequence = AttributeCertReader.pemReader.tia(input);
    return sequence == null ? (IDateFieldSet) null : (IDateFieldSet) new mpq(TripleValue.FromObject((object) sequence));
  }

  public IDateFieldSet ParseBytes(byte[] input) => this.ReadCertificate((Stream) new MemoryStream(input, false));

  public ICollection ReadAllFromBytes(byte[] input) => this.ReadAllFromStream((Stream) new MemoryStream(input, false));

  public IDateFieldSet ReadCertificate(Stream inStream)
  {
    if (inStream == null)
      throw new ArgumentNullException("inStream");
    if (!inStream.CanRead)
      throw new ArgumentException("inStream must be read-able", "inStream");
    // Resetting the SignedData state on a new stream keeps entries from an earlier stream from
    // being returned.
    if (this.currentStream == null)
    {
      this.currentStream = inStream;
      this.signedDataSet = (Asn1Collection) null;
      this.signedDataIndex = 0;
    }
    else if (this.currentStream != inStream)
    {
      this.currentStream = inStream;
      this.signedDataSet = (Asn1Collection) null;
      this.signedDataIndex = 0;
    }
    try
    {
      if (this.signedDataSet != null)
      {
        // Once every entry has been consumed, the set is cleared and null is returned. The next
        // call then reads the stream again.
        if (this.signedDataIndex != this.signedDataSet.GetCount())
          return this.ReadNextFromSignedData();
        this.signedDataSet = (Asn1Collection) null;
        this.signedDataIndex = 0;
        return (IDateFieldSet) null;
      }
      PushBackStream pushBackStream = new PushBackStream(inStream);
      // The first byte is read to choose a format, and is pushed back so the parser sees the full
      // input. A value of 48 (0x30, the DER SEQUENCE tag) means DER; anything else is treated as
      // PEM.
      int tag = pushBackStream.ReadByte();
      // A stream already at its end gives null, which ends ReadAllFromStream.
      if (tag < 0)
        return (IDateFieldSet) null;
      pushBackStream.__naa9b36814f3b7a6ace63065a(tag);
      return tag != 48 ? this.ReadPemCertificate((Stream) pushBackStream) : this.ReadDerCertificate(new Asn1InputStream((Stream) pushBackStream));
    }
    catch (Exception ex)
    {
      // Any failure while reading is rethrown as CertificateException carrying the full exception
      // text.
      throw new CertificateException(ex.ToString());
    }
  }

  public ICollection ReadAllFromStream(Stream inStream)
  {
    // Items are collected until the first null. An empty stream therefore gives an empty
    // collection.
    IList list = EnvironmentHelpers.NewList();
    while (true)
    {
      IDateFieldSet certificate = this.ReadCertificate(inStream);
      if (certificate != null)
        list.Add((object) certificate);
      else
        break;
    }
    return (ICollection) list;
  }
}
