/*
 * Holds a hash in one of two forms: a bare octet string, or a HashAlgorithmAndValue that carries
 * its own algorithm. Each constructor sets exactly one of the two fields, and every accessor
 * branches on whether otherHash is null. As a result, the byte[] and DerOctets2 constructors both
 * select the octet-string form.
 */
using System;

#nullable disable
internal sealed class HashDigest : AsnEncodable, IAsn1Choice
{
  private readonly DerOctets2 sha1Hash;
  private readonly HashAlgorithmAndValue otherHash;

  public HashDigest(byte[] sha1Hash)
  {
    if (sha1Hash == null)
      throw new ArgumentNullException(nameof (sha1Hash));
    this.sha1Hash = new BinaryPartWriter(sha1Hash);
  }

  public HashDigest(DerOctets2 sha1Hash)
  {
    if (sha1Hash == null)
      throw new ArgumentNullException(nameof (sha1Hash));
    this.sha1Hash = sha1Hash;
  }

  public HashDigest(HashAlgorithmAndValue otherHash)
  {
    if (otherHash == null)
      throw new ArgumentNullException(nameof (otherHash));
    this.otherHash = otherHash;
  }

  public static HashDigest FromObject(object obj)
  {
    // Null and existing instances are returned as they are, octet strings become the bare form,
    // and anything else is parsed as HashAlgorithmAndValue.
    if (obj == null || obj is HashDigest)
      return (HashDigest) obj;
    if (obj is DerOctets2)
      return new HashDigest((DerOctets2) obj);
    return new HashDigest(HashAlgorithmAndValue.Parse(obj));
  }

  public CssValueTerm GetHashValue()
  {
    // In the bare octet form, the algorithm is always the fixed OiwSecurityAlg26 identifier.
    return this.otherHash == null ? new CssValueTerm(AlgorithmOids.OiwSecurityAlg26) : this.otherHash.GetHashAlgorithm();
  }

  public byte[] GetHashBytes()
  {
    return this.otherHash == null ? this.sha1Hash.GetEncoded() : this.otherHash.GetHashValue();
  }

  public override PdfObject GetContent()
  {
    return this.otherHash == null ? (PdfObject) this.sha1Hash : this.otherHash.GetContent();
  }
}
