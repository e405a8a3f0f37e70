/*
 * Holds an algorithm identifier and a byte string, read from or written as a two-element DER
 * sequence.
 */
using System;

internal sealed class EncryptionInfo2 : SerializableBase
{
  private readonly Algorithm key;

  private readonly byte[] salt;

    private EncryptionInfo2(ElementSet ctorArgs)
    {
        // An encoded form must have exactly two elements: the algorithm first, then the octet
        // string.
        if (ctorArgs.Count() != 2)
            throw new ArgumentException(StringPool.Lookup(-188232360) + ctorArgs.Count().ToString());
        this.key = Algorithm.CreateFromObject((object) ctorArgs[0]);
        this.salt = BlobValue.FromObject((object) ctorArgs[1]).bjvb();
    }

  public EncryptionInfo2(Algorithm parameter, byte[] fixedIv)
  {
    if (parameter == null)
      throw new ArgumentNullException(StringPool.Lookup(-188347496));
    if (fixedIv == null)
      throw new ArgumentNullException(StringPool.Lookup(-188347795));
    this.key = parameter;
    // Cloned so later changes to the caller's array do not affect this object; GetSalt clones
    // again on the way out.
    this.salt = (byte[]) fixedIv.Clone();
  }

    public static EncryptionInfo2 FromObject(object obj)
    {
        // Null is returned unchanged, and an existing instance is returned as-is.
        if (obj == null || obj is EncryptionInfo2)
            return (EncryptionInfo2) obj;
        if (obj is ElementSet)
            return new EncryptionInfo2((ElementSet) obj);
        throw new ArgumentException(StringPool.Lookup(-188233160) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188347786));
    }

  public Algorithm GetKey() => this.key;

    public byte[] GetSalt() => (byte[]) this.salt.Clone();

    public override Asn1Object GetIdentity()
  {
    SerializableBase[] ctorArgs = new SerializableBase[2];
    ctorArgs[0] = (SerializableBase) this.key;
    ctorArgs[1] = (SerializableBase) new AsnOctetString(this.salt);
    // Element order matches the decoding constructor: key first, then salt.
    return (Asn1Object) new DerSequence(ctorArgs);
  }
}
