/*
 * Derives key bytes from a password and salt with the keyed hash in HmacHasher, keyed by the
 * password. GetBytes fills hash-sized blocks. Each block comes from the salt plus a 4-byte block
 * counter, is re-hashed iterationCount - 1 more times with every result XORed in, and the output
 * is trimmed to the requested count.
 */
using System;
using System.Diagnostics;
using System.Security.Cryptography;

#nullable disable
internal sealed class Pbkdf1DeriveBytes : DeriveBytes
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private byte[] password;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private byte[] salt;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private int iterationCount;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly byte[] block;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly HmacHasher hmac = new HmacHasher();

  /// <summary>
  /// Rejects null inputs and counts below 1. Cloning means later edits to the caller's arrays do
  /// not change the derived bytes.
  /// </summary>
  public Pbkdf1DeriveBytes(byte[] password, byte[] salt, int iterationCount)
  {
    if (password == null)
      throw new ArgumentNullException("Q");
    if (salt == null)
      throw new ArgumentNullException("g");
    if (iterationCount < 1)
      throw new ArgumentException("iterationCount");
    this.password = (byte[]) password.Clone();
    this.salt = (byte[]) salt.Clone();
    this.iterationCount = iterationCount;
    this.block = new byte[this.hmac.GetHashSize()];
  }

  private void ComputeBlock(byte[] salt, int iterations, byte[] counter, byte[] output, int offset)
  {
    if (salt != null)
      this.hmac.TransformBlock(salt, 0, salt.Length);
    this.hmac.TransformBlock(counter, 0, counter.Length);
    this.hmac.ComputeHash(this.block, 0);
    Buffer.BlockCopy(this.block, 0, output, offset, this.block.Length);
    // With iterationCount 1 this loop is skipped, and the block is just the first hash.
    for (int iteration = 1; iteration < iterations; ++iteration)
    {
      this.hmac.TransformBlock(this.block, 0, this.block.Length);
      this.hmac.ComputeHash(this.block, 0);
      for (int index = 0; index < this.block.Length; ++index)
        output[offset + index] ^= this.block[index];
    }
  }

  public override byte[] GetBytes(int count)
  {
    int hashSize = this.hmac.GetHashSize();
    // Ceiling division: count 40 with a 32-byte hash gives 2 blocks, 64 bytes, trimmed to 40
    // below; count 0 gives an empty array.
    int blockCount = (count + hashSize - 1) / hashSize;
    byte[] counter = new byte[4];
    byte[] output = new byte[blockCount * hashSize];
    int offset = 0;
    this.hmac.SetKey(this.password);
    for (int blockIndex = 1; blockIndex <= blockCount; ++blockIndex)
    {
      // The counter is raised as a big-endian number before each block, so block 1 uses 00 00 00
      // 01 and block 256 carries into 00 00 01 00.
      int index = 3;
      while (index >= 0)
      {
        ++counter[index];
        if (counter[index] == (byte) 0)
          --index;
        else
          break;
      }
      this.ComputeBlock(this.salt, this.iterationCount, counter, output, offset);
      offset += hashSize;
    }
    if (count < output.Length)
    {
      byte[] dst = new byte[count];
      Buffer.BlockCopy(output, 0, dst, 0, count);
      output = dst;
    }
    return output;
  }

  public override void Reset() => throw new NotSupportedException();
}
