/*
 * Keeps a copy of a key and raises it to a given power by square-and-multiply using
 * GaloisFieldOps, then copies the first 16 result bytes out.
 */
using System;

#nullable disable

internal sealed class GaloisMultiplier : IBytesInput
{
  private byte[] hashKey;

  public void Write(byte[] key) => this.hashKey = ArrayUtilities.CloneBytes(key);

  public void WriteAt(long exponent, byte[] output)
  {
    byte[] result = GaloisFieldOps.CreateIdentityBlock();
    // For example, exponent 5 (binary 101) multiplies in key^1 and key^4. An exponent of zero or
    // less leaves the identity block.
    if (exponent > 0L)
    {
      byte[] power = ArrayUtilities.CloneBytes(this.hashKey);
      do
      {
        if ((exponent & 1L) != 0L)
          GaloisFieldOps.Multiply(result, power);
        GaloisFieldOps.Multiply(power, power);
        exponent >>= 1;
      }
      while (exponent > 0L);
    }
    Array.Copy(result, 0, output, 0, 16);
  }
}
