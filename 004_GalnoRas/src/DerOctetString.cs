/*
 * Holds a non-null string as an ASN.1 value. Text returns the string unchanged, GetOctets converts
 * it with TextEncodingHelper.StringToBytes, and WriteTo passes those bytes with the code 20 to the
 * stream's agfu method. Equality compares the held strings ordinally.
 */
using System;

internal sealed class DerOctetString : NamedValue
{
  private readonly string value;

  public DerOctetString(string str)
  {
    this.value = str != null ? str : throw new ArgumentNullException(nameof (str));
  }

  /// <summary>
  /// Null is returned as null, and any other type throws ArgumentException naming that type.
  /// </summary>
  public static DerOctetString GetInstance(object obj)
  {
    if (obj == null || obj is DerOctetString)
      return (DerOctetString) obj;
    throw new ArgumentException("illegal object in GetInstance: " + obj.GetType().Name);
  }

  public static DerOctetString GetInstance(Asn1TaggedObject obj, bool isExplicit)
  {
    PdfObject o = obj.GetBaseObject();
    // An explicit tag, or a base object that already is a DerOctetString, goes through the object
    // overload. Otherwise the base object is read as DerOctets2 and its encoding becomes the new
    // value.
    if (isExplicit || (object) o is DerOctetString)
      return DerOctetString.GetInstance((object) o);
    return new DerOctetString(DerOctets2.GetInstance((object) o).GetEncoded());
  }

  public override string Text()
  {
    return this.value;
  }

  internal override void WriteTo(Asn1OutputStream stream)
  {
    stream.agfu(20, this.GetOctets());
  }

  public byte[] GetOctets()
  {
    return TextEncodingHelper.StringToBytes(this.value);
  }

  protected override bool IsEqualTo(PdfObject asn1Object)
  {
    DerOctetString other = (object) asn1Object as DerOctetString;
    if (other == null)
      return false;
    return this.value.Equals(other.value);
  }
}
