/*
 * Holds a kind value, two required members, up to two optional tagged collections and a final
 * collection, and converts them to and from a BER sequence. The public constructor derives the
 * kind through ComputeKind. The private constructor reads the kind and the members from an
 * existing sequence in order. Each optional collection keeps a flag that records whether it
 * arrived as a NodeSequence or ListSerializer, and GetContent uses that flag to pick its wrapper.
 */
using System;
using System.Collections;

internal sealed class ChildTagGroup : AsnEncodable
{
  private readonly OctetStringWrapper kind;
  private readonly Asn1Collection first;
  private readonly SequenceItem second;
  private readonly Asn1Collection firstChild;
  private readonly Asn1Collection secondChild;
  private readonly Asn1Collection child;
  private readonly bool firstChildIsList;
  private readonly bool secondChildIsList;

  public ChildTagGroup(Asn1Collection index, SequenceItem serialNumber, Asn1Collection issuer, Asn1Collection thisUpdate, Asn1Collection nextUpdate)
  {
    // ComputeKind reads only its arguments, so it does not depend on the fields assigned after it.
    this.kind = this.ComputeKind(serialNumber.GetTag(), issuer, thisUpdate, nextUpdate);
    this.first = index;
    this.second = serialNumber;
    this.firstChild = issuer;
    this.secondChild = thisUpdate;
    this.child = nextUpdate;
    this.secondChildIsList = thisUpdate is NodeSequence;
    this.firstChildIsList = issuer is NodeSequence;
  }

  /// <summary>
  /// Expects kind, first and second as the first three elements in that order; after them, tagged
  /// items are routed by Size (0 to firstChild, 1 to secondChild, anything else throws) and an
  /// untagged item becomes child.
  /// </summary>
  private ChildTagGroup(EncodableSequence seq)
  {
    IEnumerator enumerator = seq.GetEnumerator();
    enumerator.MoveNext();
    this.kind = (OctetStringWrapper) enumerator.Current;
    enumerator.MoveNext();
    this.first = (Asn1Collection) enumerator.Current;
    enumerator.MoveNext();
    this.second = SequenceItem.Wrap(enumerator.Current);
    while (enumerator.MoveNext())
    {
      PdfObject item = (PdfObject) enumerator.Current;
      if (item is Asn1TaggedObject tagged)
      {
        switch (tagged.Size())
        {
          case 0:
            this.firstChildIsList = tagged is ListSerializer;
            this.firstChild = Asn1Collection.GetInstance(tagged, false);
            continue;
          case 1:
            this.secondChildIsList = tagged is ListSerializer;
            this.secondChild = Asn1Collection.GetInstance(tagged, false);
            continue;
          default:
            throw new ArgumentException("unknown tag value " + (object) tagged.Size());
        }
      }
      this.child = (Asn1Collection) item;
    }
  }

  /// <summary>
  /// Returns an existing instance unchanged and parses an EncodableSequence; a null argument
  /// reaches obj.GetType() and throws NullReferenceException rather than the ArgumentException.
  /// </summary>
  public static ChildTagGroup Create(object obj)
  {
    if (obj is ChildTagGroup)
      return (ChildTagGroup) obj;
    if (obj is EncodableSequence)
      return new ChildTagGroup((EncodableSequence) obj);
    throw new ArgumentException("Unknown object in factory: " + obj.GetType().FullName, nameof (obj));
  }

  /// <summary>
  /// The kinds take precedence in the order 5, 4, 3, 1. A Size-3 tagged item in firstItems or any
  /// tagged item in secondItems gives 5. Otherwise a Size-2 item gives 4. Otherwise a Size-1 item,
  /// a content type other than ContentTypeCatalog.Data, or an entry with header 3 gives 3. Example:
  /// firstItems holding only a Size-2 tagged item plus untagged secondItems give 4.
  /// </summary>
  private OctetStringWrapper ComputeKind(ObjectIdentifier contentType, Asn1Collection firstItems, Asn1Collection secondItems, Asn1Collection entries)
  {
    bool tagThreeFound = false;
    bool secondTaggedFound = false;
    bool tagOneFound = false;
    bool tagTwoFound = false;
    if (firstItems != null)
    {
      foreach (object item in firstItems)
      {
        if (item is Asn1TaggedObject tagged)
        {
          if (tagged.Size() == 1)
          {
            tagOneFound = true;
          }
          else if (tagged.Size() == 2)
          {
            tagTwoFound = true;
          }
          else if (tagged.Size() == 3)
          {
            tagThreeFound = true;
            break;
          }
        }
      }
    }
    if (tagThreeFound)
      return new OctetStringWrapper(5);
    if (secondItems != null)
    {
      foreach (object item in secondItems)
      {
        if (item is Asn1TaggedObject)
        {
          secondTaggedFound = true;
          break;
        }
      }
    }
    if (secondTaggedFound)
      return new OctetStringWrapper(5);
    if (tagTwoFound)
      return new OctetStringWrapper(4);
    // Because of the || order, HasKindThree runs only when no Size-1 item was seen and the content
    // type equals Data.
    if (tagOneFound || !ContentTypeCatalog.Data.Equals(contentType) || this.HasKindThree(entries))
      return new OctetStringWrapper(3);
    return new OctetStringWrapper(1);
  }

  /// <summary>
  /// Returns true as soon as any entry's header, converted to an int, equals 3; a null entries
  /// collection makes the foreach throw.
  /// </summary>
  private bool HasKindThree(Asn1Collection entries)
  {
    foreach (object item in entries)
    {
      CompositeFilter entry = CompositeFilter.FromObject(item);
      if (entry.GetHeader().ToBigInteger().IntValue() != 3)
        continue;
      return true;
    }
    return false;
  }

  public OctetStringWrapper Kind() => this.kind;

  public Asn1Collection First() => this.first;

  public SequenceItem Second() => this.second;

  public Asn1Collection FirstChild() => this.firstChild;

  public Asn1Collection SecondChild() => this.secondChild;

  public Asn1Collection Child() => this.child;

  public override PdfObject GetContent()
  {
    // Writes in the order the private constructor reads: kind, first, second, the optional tagged
    // collections, then child.
    ItemList seq = new ItemList(new AsnEncodable[3]
    {
      this.kind,
      this.first,
      this.second
    });
    if (this.firstChild != null)
    {
      // The recorded flag picks ListSerializer or ByteValueEntry, wrapped with 0 here and 1 for
      // secondChild, mirroring the 0 and 1 cases of the private constructor.
      if (this.firstChildIsList)
        seq.AddRange(new AsnEncodable[1]
        {
          new ListSerializer(false, 0, (AsnEncodable) this.firstChild)
        });
      else
        seq.AddRange(new AsnEncodable[1]
        {
          new ByteValueEntry(false, 0, (AsnEncodable) this.firstChild)
        });
    }
    if (this.secondChild != null)
    {
      if (this.secondChildIsList)
        seq.AddRange(new AsnEncodable[1]
        {
          new ListSerializer(false, 1, (AsnEncodable) this.secondChild)
        });
      else
        seq.AddRange(new AsnEncodable[1]
        {
          new ByteValueEntry(false, 1, (AsnEncodable) this.secondChild)
        });
    }
    seq.AddRange(new AsnEncodable[1]
    {
      this.child
    });
    return new BerSequence(seq);
  }
}
