/*
 * Turns an input block of exactly the key layout's packed size into a fixed-length byte result.
 * The input is decoded with the cipher's key bytes into a secret and a flag, and two SHA3-256
 * digests are formed. The flag then picks one digest without branching, and that digest is
 * truncated to the layout's flag-bit length.
 */
using System;
using System.Runtime.CompilerServices;

namespace ZenbeMex.Internal;

internal sealed class AuthenticatedEncryptor : IChecksumSource
{
    private readonly KeyPreparedCipher cipher;

    public AuthenticatedEncryptor(KeyPreparedCipher cipher) => this.cipher = cipher ?? throw new ArgumentNullException(StringTable2.Lookup(-2077811239));

    [SpecialName]
    public int BlockSize() => this.cipher.GetKey().GetLayout().GetPackedSize();

    public byte[] Encrypt(byte[] input)
    {
      BlockLayoutInfo layout = this.cipher.GetKey().GetLayout();
      if (input == null)
        throw new ArgumentNullException(StringTable2.Lookup(-2077811242));
      if (input.Length != layout.GetPackedSize())
        throw new ArgumentException(StringTable2.Lookup(-2077811261));
      byte[] keyBytes = this.cipher.GetBytes();
      ByteSegment2 segment = new BlockDecoder(layout).Decode(input, keyBytes);
      byte[] secret = segment.Data;
      int accepted = segment.Flag;
      Sha3Digest digest = new Sha3Digest(256);
      byte[] result = new byte[digest.GetDigestSize()];
      digest.Update(secret, 0, secret.Length);
      digest.Finish(result, 0);
      digest.Update(keyBytes, layout.GetTotalHeaderLength(), layout.GetTrailerLength());
      digest.Update(input, 0, input.Length);
      digest.Finish(secret, 0);
      // With accepted equal to 1 the result becomes the digest fed the key's trailer range and the
      // input; with 0 it stays the digest of the decoded secret.
      AuthenticatedEncryptor.SelectInPlace(result, secret, (byte) accepted);
      byte[] output = ByteArrayHelper.CopyRange(result, 0, layout.GetFlagBits());
      Array.Clear((Array) result, 0, result.Length);
      return output;
    }

    private static void SelectInPlace(byte[] target, byte[] source, byte flag)
    {
      // Two's complement turns 1 into 0xFF and 0 into 0x00, so each target byte either becomes the
      // source byte or is left as it is.
      flag = (byte) (~flag + 1);
      for (int index = 0; index < target.Length; ++index)
        target[index] ^= (byte) ((uint) flag & ((uint) source[index] ^ (uint) target[index]));
    }
}
