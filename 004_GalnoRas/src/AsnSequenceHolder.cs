/*
 * Wraps an ASN.1 sequence as one encodable value. It is built from an existing sequence or from
 * items packed into a new DER sequence, and GetItems reads the elements back as items.
 */
using System;

#nullable disable
internal sealed class AsnSequenceHolder : AsnEncodable
{
  private EncodableSequence sequence;

  private AsnSequenceHolder(EncodableSequence sequence) => this.sequence = sequence;

  public AsnSequenceHolder(params mai[] items) => this.sequence = (EncodableSequence) new DerSequence((AsnEncodable[]) items);

  /// <summary>
  /// An existing holder is returned as is; a bare sequence is wrapped; any other type is rejected
  /// with its type name.
  /// </summary>
  public static AsnSequenceHolder FromObject(object obj)
  {
    switch (obj)
    {
      case AsnSequenceHolder _:
        return (AsnSequenceHolder) obj;
      case EncodableSequence _:
        return new AsnSequenceHolder((EncodableSequence) obj);
      default:
        throw new ArgumentException("Invalid object: " + obj.GetType().Name, nameof (obj));
    }
  }

  public mai[] GetItems()
  {
    mai[] items = new mai[this.sequence.GetCount()];
    for (int index = 0; index != items.Length; ++index)
      items[index] = mai.bpqm((object) this.sequence[index]);
    return items;
  }

  public override PdfObject GetContent() => (PdfObject) this.sequence;
}
