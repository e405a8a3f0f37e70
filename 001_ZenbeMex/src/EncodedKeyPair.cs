/*
 * Holds an algorithm binding together with a public key value and converts between that pair and a
 * two-element sequence. FromObject returns null for null input, returns an existing instance as is
 * and sends any other input, like the tagged factories, into the private sequence constructor.
 * That constructor rejects any size other than two. GetDataHandle rebuilds the two-item list in
 * the same order.
 */
using System;

internal sealed class EncodedKeyPair
    : DocumentHandleBase
{
  private readonly Binding algorithm;
  private readonly Asn1Factory publicKey;

  private EncodedKeyPair(ValueList2 seq)
  {
    int count = seq.Count;
    // The sequence must hold exactly two elements, algorithm first and key second; a three-element
    // list throws ArgumentException naming the count.
    if (count != 2)
    {
      throw new System.ArgumentException("Bad sequence size: " + count.ToString(), "seq");
    }

    this.algorithm = Binding.GetInstance((object) seq[0]);
    this.publicKey = Asn1Factory.GetInstance((object) seq[1]);
  }

  public EncodedKeyPair(Binding algorithm, byte[] publicKey)
  {
    this.algorithm = algorithm ?? throw new System.ArgumentNullException("algorithm");
    // Raw bytes are wrapped via BinaryValue.FromBytesChecked; only the algorithm gets an explicit
    // null check in this constructor.
    this.publicKey = BinaryValue.FromBytesChecked(publicKey);
  }

  public EncodedKeyPair(Binding algorithm, Asn1Factory publicKey)
  {
    this.algorithm = algorithm ?? throw new System.ArgumentNullException("algorithm");
    this.publicKey = publicKey ?? throw new System.ArgumentNullException("publicKey");
  }

  public static EncodedKeyPair FromObject(object obj)
  {
    if (obj == null)
    {
      // Null input yields null rather than an exception.
      return null;
    }

    if (obj is EncodedKeyPair key)
    {
      return key;
    }

    return new EncodedKeyPair(ValueList2.GetInstance(obj));
  }

  public static EncodedKeyPair FromTaggedObject(ValueSource2 taggedObject, bool declaredExplicit)
  {
    return new EncodedKeyPair(ValueList2.GetInstance(taggedObject, declaredExplicit));
  }

  public static EncodedKeyPair FromTaggedObjectStrict(ValueSource2 taggedObject, bool declaredExplicit)
  {
    // Uses GetTagged instead of GetInstance; both paths then pass the same two-element check.
    return new EncodedKeyPair(ValueList2.GetTagged(taggedObject, declaredExplicit));
  }

  public Asn1Factory GetPoint()
  {
    return this.publicKey;
  }

  public Binding GetCurve()
  {
    return this.algorithm;
  }

  public byte[] GetPointBytes()
  {
    return this.publicKey.GetBytes();
  }

  public override Asn1Object GetDataHandle()
  {
    return new ItemList2(this.algorithm, this.publicKey);
  }
}
