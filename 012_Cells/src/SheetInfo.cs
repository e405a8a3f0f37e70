/*
 * Holds one tagged choice whose kind decides the content type: 0 is a shared default, 1 an
 * IndexExpression, and 2 or 3 a ReaderStep. It is written back as a context tag numbered by kind.
 */
using System;

internal sealed class SheetInfo : SerializableBase, IEncodable
{
  private readonly int kind;

  private readonly SerializableBase content;

    private SheetInfo(Source s)
    {
        // The kind is read from s.GetCount(); any value outside 0 to 3 throws ArgumentException.
        this.kind = s.GetCount();
        switch (this.kind)
        {
            case 0:
                this.content = Defaults.kdx;
                break;
            case 1:
                this.content = IndexExpression.FromElement(s, false);
                break;
            case 2:
            case 3:
                this.content = ReaderStep.btti(s, false);
                break;
            default:
                throw new ArgumentException(StringPool.Lookup(-188222331) + this.kind.ToString(), StringPool.Lookup(-188234999));
        }
    }

  /// <summary>
  /// kind keeps its default of 0, which matches the Defaults.kdx content.
  /// </summary>
  public SheetInfo() => this.content = (SerializableBase) Defaults.kdx;

  public SheetInfo(IndexExpression value)
  {
    this.kind = 1;
    this.content = (SerializableBase) value;
  }

  /// <summary>
  /// tagNo is stored as given, without a range check, and becomes the context tag number in
  /// GetIdentity.
  /// </summary>
  public SheetInfo(int tagNo, ReaderStep value)
  {
    this.kind = tagNo;
    this.content = (SerializableBase) value;
  }

    public static SheetInfo FromObject(object obj)
    {
        if (obj is SheetInfo)
            return (SheetInfo)obj;
        if (obj is Source)
            return new SheetInfo((Source)obj);
        throw new ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188234990));
    }

  public int GetKind() => this.kind;

  public SerializableBase GetContent() => this.content;

    public override Asn1Object GetIdentity() => (Asn1Object) new AsnContextTag(false, this.kind, this.content);
}
