/*
 * Holds up to two digital signatures and converts them to and from the native xpa form. Serialize
 * turns the native form into bytes and rethrows any failure as ConversionException2. Equality and
 * hashing compare the two signatures position by position.
 */
using System;

#nullable disable
internal sealed class SourcePair
{
  private readonly DigitalSignature2 first;
  private readonly DigitalSignature2 second;

  public SourcePair(DigitalSignature2 first, DigitalSignature2 second)
  {
    if (first == null && second == null)
      throw new ArgumentException();
    this.first = first;
    this.second = second;
  }

  /// <summary>
  /// Unlike the other constructor, this one accepts two null envelopes and then produces a pair
  /// with both sides null.
  /// </summary>
  public SourcePair(xpa native)
  {
    ConfigEnvelope firstEnvelope = native.fbpp();
    ConfigEnvelope secondEnvelope = native.fbpq();
    this.first = firstEnvelope == null ? (DigitalSignature2) null : new DigitalSignature2(firstEnvelope);
    this.second = secondEnvelope == null ? (DigitalSignature2) null : new DigitalSignature2(secondEnvelope);
  }

  public xpa ToNative() => new xpa(this.first?.GetSignedData(), this.second?.GetSignedData());

  public byte[] Serialize()
  {
    try
    {
      return this.ToNative().ToByteArray(string.Empty);
    }
    catch (Exception ex)
    {
      throw new ConversionException2(ex.Message, ex);
    }
  }

  public DigitalSignature2 First() => this.first;

  public DigitalSignature2 Second() => this.second;

  public override bool Equals(object obj)
  {
    if (obj == (object) this)
      return true;
    return obj is SourcePair other && object.Equals((object) this.first, (object) other.first) && object.Equals((object) this.second, (object) other.second);
  }

  /// <summary>
  /// Starts at -1, xors in first, then multiplies by 17 and xors in second. Hashes 5 and 3 give -6,
  /// then -102, then -103. A null side is skipped.
  /// </summary>
  public override int GetHashCode()
  {
    int hash = -1;
    if (this.first != null)
      hash ^= this.first.GetHashCode();
    if (this.second != null)
    {
      hash *= 17;
      hash ^= this.second.GetHashCode();
    }
    return hash;
  }
}
