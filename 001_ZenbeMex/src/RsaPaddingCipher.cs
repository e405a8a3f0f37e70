/*
 * Implements ElGamal-style public-key encryption over the prime p from the key parameters.
 * Initialize sets the key, the direction and the randomness. Encryption of m picks a random k and
 * emits g^k mod p followed by m·y^k mod p, each half padded to the modulus byte length. Decryption
 * splits the input in half and recovers m as c1^(p−1−x)·c2 mod p. Block sizes come from p's bit
 * length.
 */
using System;

internal sealed class RsaPaddingCipher : IStreamWriter2
{
  private CipherKey key;
  private RandomSource3 random;
  private bool forEncryption;
  /// <summary>
  /// Bit length of p, read in Initialize; all block sizes are derived from it.
  /// </summary>
  private int bitSize;

  public RsaPaddingCipher() {}

  public string Name => StringTable2.Lookup(-2077968499);

  public void Initialize(bool forEncryption, ICipherParameters parameters)
  {
    // A wrapping parameter supplies its own random source. Otherwise encryption gets a new one
    // from KeyFactory and decryption gets none, since only encryption draws k.
    CipherParameters2 withRandom = parameters as CipherParameters2;
    if (withRandom != null)
    {
      this.key = (CipherKey) withRandom.GetParameters();
      this.random = withRandom.GetRandom();
    }
    else
    {
      this.key = (CipherKey) parameters;
      this.random = forEncryption ? KeyFactory.CreateRandom() : null;
    }
    this.forEncryption = forEncryption;
    this.bitSize = this.key.GetParameters().GetP().BitLength();
    if (forEncryption)
    {
      if (!(this.key is PublicCipherKey))
        throw new ArgumentException(StringTable2.Lookup(-2078004020));
    }
    else if (!(this.key is PrivateCipherKey))
      throw new ArgumentException(StringTable2.Lookup(-2078003442));
  }

  /// <summary>
  /// For a 1024-bit p, encryption accepts up to 1023/8 = 127 bytes and decryption expects 2·128 =
  /// 256 bytes; GetOutputSize swaps the two.
  /// </summary>
  public int GetInputSize() => !this.forEncryption ? 2 * ((this.bitSize + 7) / 8) : (this.bitSize - 1) / 8;

  public int GetOutputSize() => !this.forEncryption ? (this.bitSize - 1) / 8 : 2 * ((this.bitSize + 7) / 8);

  public byte[] Process(byte[] input, int offset, int length)
  {
    if (this.key == null)
      throw new InvalidOperationException(StringTable2.Lookup(-2078003377));
    // For encryption this limit is (bitSize+6)/8, e.g. 128 bytes for 1024 bits, so the bit-length
    // check below must still reject values whose bit length is at least that of p.
    int maxLength = this.forEncryption ? (this.bitSize - 1 + 7) / 8 : this.GetInputSize();
    if (length > maxLength)
      throw new CipherException(StringTable2.Lookup(-2078003358));
    BigNumber modulus = this.key.GetParameters().GetP();
    byte[] output;
    if (this.key is PrivateCipherKey)
    {
      // The first half is c1 and the second half is c2.
      int halfLength = length / 2;
      BigNumber first = new BigNumber(1, input, offset, halfLength);
      BigNumber second = new BigNumber(1, input, offset + halfLength, halfLength);
      // Because p is prime, c1^(p−1−x) equals c1^−x mod p, so multiplying by c2 = m·y^k cancels
      // y^k = g^(xk) and leaves m.
      output = first.ModPow(modulus.Subtract(BigNumber.One).Subtract(((PrivateCipherKey) this.key).GetX()), modulus).Multiply(second).Mod(modulus).ToUnsignedBytes();
    }
    else
    {
      BigNumber message = new BigNumber(1, input, offset, length);
      if (message.BitLength() >= modulus.BitLength())
        throw new CipherException(StringTable2.Lookup(-2078003358));
      PublicCipherKey publicKey = (PublicCipherKey) this.key;
      BigNumber upperLimit = modulus.Subtract(BigNumber.Two);
      BigNumber secret;
      // Draws k with p's bit length and retries until 1 ≤ k ≤ p−2.
      do
      {
        secret = new BigNumber(modulus.BitLength(), (Random) this.random);
      }
      while (secret.GetSign() == 0 || secret.CompareTo(upperLimit) > 0);
      BigNumber first = this.key.GetParameters().GetG().ModPow(secret, modulus);
      BigNumber second = message.Multiply(publicKey.GetY().ModPow(secret, modulus)).Mod(modulus);
      // Each half gets (bitSize+7)/8 bytes, e.g. 128 + 128 for 1024 bits, so decryption can split
      // the block at the midpoint.
      output = new byte[this.GetOutputSize()];
      int half = output.Length / 2;
      BigIntegerHelpers.WriteBytesPadded(first, output, 0, half);
      BigIntegerHelpers.WriteBytesPadded(second, output, half, output.Length - half);
    }
    return output;
  }
}
