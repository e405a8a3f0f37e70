/// <summary>
/// Holds an ASN.1 entry made of a kind, an expression pair, two generalized times and an optional
/// extension. GetInstance returns a StatusEntry unchanged, parses an EncodableSequence by element
/// position, and throws ArgumentException for anything else. GetContent rebuilds the elements in
/// the same order as a DER sequence.
/// </summary>
internal sealed class StatusEntry : AsnEncodable
{
  private readonly ItemKind kind;
  private readonly ExpressionPair expression;
  private readonly Asn1GeneralizedTime firstTime;
  private readonly Asn1GeneralizedTime secondTime;
  private readonly Asn1Extension extension;

  private StatusEntry(EncodableSequence seq)
  {
    this.kind = ItemKind.FromObject(seq[0]);
    this.expression = ExpressionPair.Parse((object) seq[1]);
    this.firstTime = Asn1GeneralizedTime.vnn((object) seq[2]);
    this.secondTime = Asn1GeneralizedTime.vnn((object) seq[3]);
    // A four-element sequence leaves extension null. A fifth element is read as the extension, and
    // any later elements are ignored.
    if (seq.GetCount() <= 4)
      return;
    this.extension = Asn1Extension.anpr((object) seq[4]);
  }

  public static StatusEntry GetInstance(object obj)
  {
    return obj is StatusEntry ? (StatusEntry) obj : (obj is EncodableSequence ? new StatusEntry((EncodableSequence) obj) : throw new System.ArgumentException("Invalid object: " + obj.GetType().Name, nameof (obj)));
  }

  public ItemKind GetKind() => this.kind;

  public ExpressionPair GetExpression() => this.expression;

  public Asn1GeneralizedTime GetFirstTime() => this.firstTime;

  public Asn1GeneralizedTime GetSecondTime() => this.secondTime;

  public Asn1Extension GetExtension() => this.extension;

  public override PdfObject GetContent()
  {
    ItemList itemList = new ItemList(new AsnEncodable[4]
    {
      (AsnEncodable) this.kind,
      (AsnEncodable) this.expression,
      (AsnEncodable) this.firstTime,
      (AsnEncodable) this.secondTime
    });
    // A null extension is skipped, so a four-element input encodes back to four elements.
    itemList.AddRangeNonNull(new AsnEncodable[1] { (AsnEncodable) this.extension });
    return (PdfObject) new DerSequence(itemList);
  }
}
