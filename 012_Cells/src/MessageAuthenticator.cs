/*
 * Signs or verifies data fed through AppendByte and AppendBytes into the digest. Configure must
 * come first. It fixes the direction, requires the key's flag to be set for signing and clear for
 * verifying, flushes the digest and sets up the wrapped cipher. Sign and Verify copy the digest
 * result, encode it with the algorithm when one is given, and pass it through the cipher. Each is
 * allowed only in its own direction.
 */
using System;

internal sealed class MessageAuthenticator : ByteSink
{
  private readonly ICipherTransform cipher;
  private readonly Algorithm algorithm;
  private readonly BlockCipher digest;
  private bool forSigning;

  public MessageAuthenticator(ICipherTransform cipher, BlockCipher digest, Algorithm algorithm)
  {
    this.cipher = new CipherTransform3(cipher);
    this.digest = digest;
    this.algorithm = algorithm;
  }

  public string Description()
  {
    return this.digest.Description() + StringPool.Lookup(-187696232);
  }

  public void Configure(bool forSigning, CipherParameters parameters)
  {
    this.forSigning = forSigning;
    FlaggedEquatable key;
    // The key is unwrapped from an AuthOptionsWrapper for the flag check, but the cipher still
    // gets the original parameters.
    if ((object) parameters is AuthOptionsWrapper)
      key = (FlaggedEquatable) (object) ((AuthOptionsWrapper) (object) parameters).GetParameters();
    else
      key = (FlaggedEquatable) (object) parameters;
    if (forSigning && !key.GetFlag())
      throw new CryptoException(StringPool.Lookup(-188380354));
    if (!forSigning && key.GetFlag())
      throw new CryptoException(StringPool.Lookup(-188380390));
    this.Finish();
    this.cipher.Apply(forSigning, parameters);
  }

  public void AppendByte(byte input) => this.digest.WriteByte(input);

  public void AppendBytes(byte[] input, int offset, int length) => this.digest.WriteBytes(input, offset, length);

  public byte[] Sign()
  {
    if (!this.forSigning)
      throw new InvalidOperationException(StringPool.Lookup(-188379339));
    byte[] hash = new byte[this.digest.Length()];
    this.digest.CopyTo(hash, 0);
    byte[] recordData = this.Encode(hash);
    return this.cipher.Transform(recordData, 0, recordData.Length);
  }

  public bool Verify(byte[] signature)
  {
    if (this.forSigning)
      throw new InvalidOperationException(StringPool.Lookup(-188379147));
    byte[] hash = new byte[this.digest.Length()];
    this.digest.CopyTo(hash, 0);
    byte[] decrypted;
    byte[] expected;
    // Any exception from the transform or encoding makes Verify return false rather than throw.
    try
    {
      decrypted = this.cipher.Transform(signature, 0, signature.Length);
      expected = this.Encode(hash);
    }
    catch (Exception)
    {
      return false;
    }
    if (decrypted.Length == expected.Length)
      return ByteUtil.AreEqual(decrypted, expected);
    // Besides an exact match, only a decrypted value exactly two bytes shorter than the expected
    // encoding is considered.
    if (decrypted.Length != expected.Length - 2)
      return false;
    // Example: with a 32-byte hash, expected 51 bytes and decrypted 49, the hash regions start at
    // 15 and 17. Bytes 0 to 14 are compared as the prefix after bytes 1 and 3 of expected are
    // lowered by 2.
    int index1 = decrypted.Length - hash.Length - 2;
    int index2 = expected.Length - hash.Length - 2;
    expected[1] -= (byte) 2;
    expected[3] -= (byte) 2;
    // Differences are ORed together so every byte is compared before the result is decided.
    int num = 0;
    for (int index3 = 0; index3 < hash.Length; ++index3)
      num |= (int) decrypted[index1 + index3] ^ (int) expected[index2 + index3];
    for (int index4 = 0; index4 < index1; ++index4)
      num |= (int) decrypted[index4] ^ (int) expected[index4];
    return num == 0;
  }

  public void Finish()
  {
    this.digest.Flush();
  }

  private byte[] Encode(byte[] hash)
  {
    // Without an algorithm the raw digest output is signed as is.
    if (this.algorithm == null)
      return hash;
    return new EnvelopedData(this.algorithm, hash).TrySerialize();
  }
}
