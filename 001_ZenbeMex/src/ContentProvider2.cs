/*
 * Holds a certificate chain paired with a byte content source, and converts between that pair and
 * a two-element sequence. Every parsing path ends in the private sequence constructor, which takes
 * element 0 as the chain and element 1 as the content. ToAsn1Object writes them back in the same
 * order, so decoding and encoding agree on the layout.
 */
using System;

#nullable disable
internal sealed class ContentProvider2 : NodeBase2
{
  private readonly CertificateChain certificates;
  private readonly ByteSource2 content;

  /// <summary>
  /// Any sequence whose count is not exactly 2 is rejected, and the exception message carries the
  /// actual count.
  /// </summary>
  private ContentProvider2(ArgumentList sequence)
  {
    int count = sequence.Count;
    if (count != 2)
      throw new ArgumentException(StringTable2.Lookup(-2077907819) + count.ToString(), StringTable2.Lookup(-2077921966));
    this.certificates = CertificateChain.Wrap((object) sequence[0]);
    this.content = ByteSource2.GetInstance((object) sequence[1]);
  }

  public ContentProvider2(CertificateChain certificates, byte[] data)
  {
    this.certificates = certificates ?? throw new ArgumentNullException(StringTable2.Lookup(-2077921969));
    // data is not null-checked here; it goes straight to ByteSequence.FromBytes.
    this.content = ByteSequence.FromBytes(data);
  }

  public ContentProvider2(CertificateChain certificates, ByteSource2 content)
  {
    this.certificates = certificates ?? throw new ArgumentNullException(StringTable2.Lookup(-2077921980));
    this.content = content ?? throw new ArgumentNullException(StringTable2.Lookup(-2077921935));
  }

  /// <summary>
  /// A null value yields null rather than an exception, and an existing instance is returned as is
  /// instead of being parsed again.
  /// </summary>
  public static ContentProvider2 GetInstance(object value)
  {
    if (value == null)
      return (ContentProvider2) null;
    return value is ContentProvider2 provider ? provider : new ContentProvider2(ArgumentList.FromObject(value));
  }

  public static ContentProvider2 GetInstance(SourceStream stream, bool explicitly)
  {
    return new ContentProvider2(ArgumentList.FromStream(stream, explicitly));
  }

  /// <summary>
  /// Unlike the object overload, a null node throws. A node that FromElement cannot turn into a
  /// sequence yields null.
  /// </summary>
  public static ContentProvider2 GetInstance(NodeBase2 node)
  {
    if (node == null)
      throw new ArgumentNullException(StringTable2.Lookup(-2077921938));
    if (node is ContentProvider2 provider)
      return provider;
    ArgumentList sequence = ArgumentList.FromElement(node);
    return sequence == null ? (ContentProvider2) null : new ContentProvider2(sequence);
  }

  public static ContentProvider2 GetTagged(SourceStream stream, bool explicitly)
  {
    return new ContentProvider2(ArgumentList.ReadFromStream(stream, explicitly));
  }

  public CertificateChain GetKey() => this.certificates;

  public byte[] GetData() => this.content.GetOctets();

  public override AsnObject ToAsn1Object()
  {
    return (AsnObject) new ValueCollection2((NodeBase2) this.certificates, (NodeBase2) this.content);
  }
}
