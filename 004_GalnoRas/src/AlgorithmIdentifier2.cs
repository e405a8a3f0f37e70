/*
 * Holds an algorithm entry of up to three parts, read by position from an encoded sequence and
 * written back as a DER sequence: an object identifier, a UTF-8 name and a parameters element.
 * FromObject and FromPrimitive are the decoding entry points, while the public constructor builds
 * an instance directly from its parts. Either way, GetContent re-emits only the non-null parts,
 * always in the order identifier, name, parameters.
 */
using System;
using System.Collections;

#nullable disable
internal sealed class AlgorithmIdentifier2 : AsnEncodable
{
  private readonly ObjectIdentifier algorithm;
  private readonly string name;
  private readonly Asn1Element parameters;
  public static readonly ObjectIdentifier IdentifierOid = new ObjectIdentifier(ObjectIdentifiers.BaseArc + ".1");

  /// <summary>
  /// Each position accepts fewer kinds than the one before. The identifier is accepted only first,
  /// the name first or second, and parameters at any of the three. For example, [identifier, text]
  /// sets algorithm and name and leaves parameters null, while [text, identifier] throws at the
  /// second element.
  /// </summary>
  private AlgorithmIdentifier2(EncodableSequence sequence)
  {
    // An empty sequence is accepted and leaves all three fields null.
    if (sequence.GetCount() > 3)
      throw new ArgumentException("Bad sequence size: " + sequence.GetCount());
    IEnumerator enumerator = sequence.GetEnumerator();
    if (enumerator.MoveNext())
    {
      AsnEncodable current = (AsnEncodable) enumerator.Current;
      if (current is ObjectIdentifier identifier)
        this.algorithm = identifier;
      else if (current is Utf8Text)
        this.name = Utf8Text.FromObject(current).Text();
      else if (current is INamedText)
      {
        this.parameters = Asn1Element.Wrap(current);
      }
      else
      {
        throw new ArgumentException("Bad object encountered: " + current.GetType().Name);
      }
    }
    if (enumerator.MoveNext())
    {
      AsnEncodable current = (AsnEncodable) enumerator.Current;
      if (current is Utf8Text)
        this.name = Utf8Text.FromObject(current).Text();
      else if (current is INamedText)
      {
        this.parameters = Asn1Element.Wrap(current);
      }
      else
      {
        throw new ArgumentException("Bad object encountered: " + current.GetType().Name);
      }
    }
    if (!enumerator.MoveNext())
      return;
    AsnEncodable current1 = (AsnEncodable) enumerator.Current;
    if (current1 is INamedText)
    {
      this.parameters = Asn1Element.Wrap(current1);
    }
    else
    {
      throw new ArgumentException("Bad object encountered: " + current1.GetType().Name);
    }
  }

  public AlgorithmIdentifier2(ObjectIdentifier algorithm, string name, Asn1Element parameters)
  {
    this.algorithm = algorithm;
    this.name = name;
    this.parameters = parameters;
  }

  /// <summary>
  /// A null argument comes back as null, and an existing instance is returned unchanged. Only a
  /// sequence is parsed; anything else throws ArgumentException.
  /// </summary>
  public static AlgorithmIdentifier2 FromObject(object obj)
  {
    if (obj == null || obj is AlgorithmIdentifier2)
      return (AlgorithmIdentifier2) obj;
    return obj is EncodableSequence sequence ? new AlgorithmIdentifier2(sequence) : throw new ArgumentException("unknown object in factory: " + obj.GetType().Name, nameof (obj));
  }

  public static AlgorithmIdentifier2 FromPrimitive(Asn1TaggedObject taggedObject, bool explicitly) => AlgorithmIdentifier2.FromObject(EncodableSequence.FromParser(taggedObject, explicitly));

  public ObjectIdentifier GetAlgorithm() => this.algorithm;

  public Asn1Element GetParameters() => this.parameters;

  public string GetName() => this.name;

  public override PdfObject GetContent()
  {
    ItemList items = new ItemList(new AsnEncodable[0]);
    if (this.algorithm != null)
      items.AddRange(new AsnEncodable[1]{ this.algorithm });
    if (this.name != null)
      items.AddRange(new AsnEncodable[1]{ new Utf8Text(this.name, true) });
    if (this.parameters != null)
      items.AddRange(new AsnEncodable[1]{ this.parameters });
    return new DerSequence(items);
  }
}
