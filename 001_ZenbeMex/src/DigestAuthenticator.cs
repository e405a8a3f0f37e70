/*
 * An MD5-based record codec built on RecordCodecBase. SliceBytes derives a seed from the payload,
 * block and offset, then runs HashEncoder with that seed over the data; SliceText converts text to
 * bytes first. For recognition, the input is hashed with MD5, cut to the header's byte count and
 * used to pass the header key through HashEncoder. CheckBytes then builds a checksum from that
 * result, runs HashEncoder over Seed and compares the output with the header IV.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

internal class DigestAuthenticator : RecordCodecBase
{
  internal DigestAuthenticator(EncryptionSettings settings, CultureOption option, string password)
    : base(settings, option, password)
  {
  }

  /// <summary>
  /// Four-byte suffix that BuildSeed appends only when withSalt is true; SliceBytes passes false.
  /// </summary>
  private static readonly byte[] saltSuffix = new byte[4]
  {
    (byte) 0,
    (byte) 0,
    (byte) 0,
    (byte) 0
  };

  internal override byte[] SliceBytes(byte[] data, long block, long offset)
  {
    return new HashEncoder(this.BuildSeed(block, offset, false)).eroj(data);
  }

  internal override byte[] SliceText(string text, long block, long offset)
  {
    return this.SliceBytes(RecordCodecBase.ToByteArray((IEnumerable<char>) text), block, offset);
  }

  protected override bool CheckRecognized(byte[] data)
  {
    return this.CheckBytes(this.ComputeDigest(data));
  }

  protected virtual byte[] ComputeDigest(byte[] data)
  {
    using (MD5 md5 = MD5.Create())
      return new HashEncoder(Enumerable.ToArray<byte>(Enumerable.Take<byte>((IEnumerable<byte>) md5.ComputeHash(data), this.GetHeader().GetByteCount()))).eroj(this.GetHeader().GetKey());
  }

  protected override bool CheckBytes(byte[] data)
  {
    return ByteComparer.ahfn(new HashEncoder(this.ComputeChecksum(data)).eroj(RecordCodecBase.Seed), this.GetHeader().GetIv());
  }

  protected virtual byte[] BuildSeed(long block, long offset, bool withSalt)
  {
    byte[] input = Enumerable.ToArray<byte>(Enumerable.Concat<byte>(Enumerable.Concat<byte>(Enumerable.Concat<byte>((IEnumerable<byte>) this.GetPayload(), Enumerable.Take<byte>((IEnumerable<byte>) RecordCodecBase.LongToBytes(block), 3)), Enumerable.Take<byte>((IEnumerable<byte>) RecordCodecBase.LongToBytes(offset), 2)), withSalt ? (IEnumerable<byte>) DigestAuthenticator.saltSuffix : (IEnumerable<byte>) Array.Empty<byte>()));
    // The seed length is the header byte count plus the 3 block bytes and 2 offset bytes, capped
    // at MD5's 16: a count of 5 gives 10 and a count of 12 gives 16.
    int count = Math.Min(this.GetHeader().GetByteCount() + 3 + 2, 16);
    MD5 md5 = MD5.Create();
    byte[] seed;
    try
    {
      seed = Enumerable.ToArray<byte>(Enumerable.Take<byte>((IEnumerable<byte>) md5.ComputeHash(input), count));
    }
    finally
    {
      if (md5 != null)
        md5.Dispose();
    }
    return seed;
  }

  protected override ParsedValue Parse(byte[] data)
  {
    // Unrecognized input comes back as is with no second part; recognized input is paired with its
    // digest.
    return !this.IsRecognized() ? new ParsedValue(data, (byte[]) null) : new ParsedValue(this.ComputeDigest(data), data);
  }

  protected override byte[] Encode()
  {
    return this.ComputeChecksum(this.GetObject().abir());
  }

  protected virtual byte[] ComputeChecksum(byte[] data)
  {
    return Enumerable.ToArray<byte>(Enumerable.Take<byte>((IEnumerable<byte>) this.HashMd5(this.BuildPayload(data)), this.GetHeader().GetByteCount()));
  }

  /// <summary>
  /// MD5 input order is the data, then the header key, then the first four bytes of the flags, then
  /// the key bytes.
  /// </summary>
  protected virtual byte[] BuildPayload(byte[] data)
  {
    return Enumerable.ToArray<byte>(Enumerable.Concat<byte>(Enumerable.Concat<byte>(Enumerable.Concat<byte>((IEnumerable<byte>) data, (IEnumerable<byte>) this.GetHeader().GetKey()), (IEnumerable<byte>) Enumerable.ToArray<byte>(Enumerable.Take<byte>((IEnumerable<byte>) RecordCodecBase.LongToBytes((long) this.GetHeader().GetFlags()), 4))), (IEnumerable<byte>) this.GetKeyBytes()));
  }

  protected virtual byte[] HashMd5(byte[] data)
  {
    using (MD5 md5 = MD5.Create())
      return md5.ComputeHash(data);
  }

  protected override byte[] Decode(string text)
  {
    // The result is always 32 bytes: up to 32 characters are converted, and any shortfall is
    // filled from the start of Seed. For example, 10 converted bytes leave positions 10 to 31 for
    // Seed's first 22 bytes.
    byte[] result = new byte[32];
    byte[] bytes = RecordCodecBase.ToByteArray((IEnumerable<char>) Enumerable.Take<char>((IEnumerable<char>) text, 32));
    bytes.CopyTo((Array) result, 0);
    if (bytes.Length < 32)
      Enumerable.ToArray<byte>(Enumerable.Take<byte>((IEnumerable<byte>) RecordCodecBase.Seed, 32 - bytes.Length)).CopyTo((Array) result, bytes.Length);
    return result;
  }
}
