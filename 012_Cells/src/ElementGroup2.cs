/*
 * Models an ASN.1 sequence made of a header, two required components and an optional attribute
 * set. It can be built from parts or, through FromObject, by parsing an element sequence. Both
 * constructors run Validate on the attribute set and throw ArgumentException when the left or
 * right component is missing. GetIdentity writes the header, left and right components to a
 * collection, adds the attribute set through xgz, and wraps the result as a DerSequence.
 */
using System;

#nullable disable
internal sealed class ElementGroup2 : SerializableBase
{
  internal AlternateKey Left;
  internal ExtensionData Right;
  internal AttributeSet2 Elements;
  /// <summary>
  /// The public constructor never assigns Id, so groups built from parts keep this Header(0).
  /// </summary>
  internal Header Id = new Header(0);

  public ElementGroup2(AlternateKey left, ExtensionData right, AttributeSet2 elements)
  {
    this.Left = left;
    this.Right = right;
    this.Elements = elements;
    ElementGroup2.Validate(elements);
    if (left == null || this.Id == null || right == null)
      throw new ArgumentException(StringPool.Lookup(-188349069));
  }

  private ElementGroup2(ElementSet sequence)
  {
    this.Id = (Header) sequence[0];
    this.Left = AlternateKey.noh(sequence[1]);
    this.Right = ExtensionData.alqo(sequence[2]);
    // The attribute set is the optional fourth element; when it is absent, Elements stays null and
    // Validate returns at once.
    if (sequence.Count() > 3)
    {
      AsnContextTag tag = (AsnContextTag) sequence[3];
      this.Elements = AttributeSet2.acko((Source) tag, false);
    }
    ElementGroup2.Validate(this.Elements);
    if (this.Left == null || this.Id == null || this.Right == null)
      throw new ArgumentException(StringPool.Lookup(-188349069));
  }

  public static ElementGroup2 FromObject(object source)
  {
    // Returns the same instance for an ElementGroup2, null for null, and otherwise parses the
    // object as an element sequence.
    return source is ElementGroup2 ? (ElementGroup2) source : (source == null ? null : new ElementGroup2(ElementSet.FromObject(source)));
  }

  public Header GetId() => this.Id;

  public AlternateKey GetLeft() => this.Left;

  public ExtensionData GetRight() => this.Right;

  public AttributeSet2 GetElements() => this.Elements;

  public override Asn1Object GetIdentity()
  {
    SerializableBase[] items = new SerializableBase[3]
    {
      this.Id,
      this.Left,
      this.Right
    };
    ElementCollection collection = new ElementCollection(items);
    collection.xgz(false, 0, (SerializableBase) this.Elements);
    return new DerSequence(collection);
  }

  private static void Validate(AttributeSet2 elements)
  {
    if (elements == null)
      return;
    foreach (object obj in elements)
    {
      CellValue value = CellValue.uzi(((SerializableBase) obj).GetIdentity());
      // An attribute whose identifier equals ResourceKeys.aioj must report exactly 1 from
      // uzj().mmm(); any other count throws.
      if (value.uzi().Equals(ResourceKeys.aioj) && value.uzj().mmm() != 1)
        throw new ArgumentException(StringPool.Lookup(-188349179));
    }
  }
}
