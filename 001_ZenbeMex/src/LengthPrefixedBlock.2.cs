/*
 * A kind-tagged byte block that serializes as a variable-length size header, one kind byte and
 * then the payload. Two blocks are equal when their kinds match and achx reports that their
 * payloads match.
 */
using System.IO;

internal class LengthPrefixedBlock
{
  internal readonly qzw kind;
  private readonly bool forceLongLength;
  protected readonly byte[] payload;

  protected internal LengthPrefixedBlock(qzw kind, byte[] payload)
    : this(kind, false, payload)
  {
  }

  protected internal LengthPrefixedBlock(qzw kind, bool forceLongLength, byte[] payload)
  {
    this.kind = kind;
    this.forceLongLength = forceLongLength;
    this.payload = payload;
  }

  public virtual qzw GetKind() => this.kind;

  public virtual byte[] GetPayload() => this.payload;

  public virtual void WriteTo(Stream stream)
  {
    // The size counts the kind byte, so it is the payload length plus one; a null payload throws
    // here.
    int num = this.payload.Length + 1;
    // Sizes up to 191 take one byte and sizes from 192 to 8383 take two; larger sizes, or any size
    // when forceLongLength is set, take a 0xFF marker followed by four big-endian bytes.
    if (this.forceLongLength || num > 8383)
    {
      stream.WriteByte((byte) byte.MaxValue);
      stream.WriteByte((byte) (num >> 24));
      stream.WriteByte((byte) (num >> 16));
      stream.WriteByte((byte) (num >> 8));
      stream.WriteByte((byte) num);
    }
    else if (num < 192)
    {
      stream.WriteByte((byte) num);
    }
    else
    {
      // Example: a 199-byte payload gives size 200, and 200 minus 192 is 8, written as bytes 192
      // and 8; size 8383 gives bytes 223 and 255.
      num -= 192;
      stream.WriteByte((byte) ((num >> 8 & (int) byte.MaxValue) + 192));
      stream.WriteByte((byte) num);
    }
    stream.WriteByte((byte) this.kind);
    stream.Write(this.payload, 0, this.payload.Length);
  }

  public override bool Equals(object obj)
  {
    if (obj == this)
      return true;
    return !(obj is LengthPrefixedBlock other) ? false : this.kind == other.kind && ByteArrayHelper.achx(this.payload, other.payload);
  }

  public override int GetHashCode() => this.kind.GetHashCode() ^ ByteArrayHelper.achx(this.payload);
}
