/*
 * Wraps and unwraps data with a block cipher in the six-round key wrap scheme. The input is split
 * into 8-byte blocks behind an 8-byte running value, and each step enciphers that value together
 * with one block and XORs a step counter into it. Init sets the direction, the key and the IV,
 * taking either a bare key, which uses the default IV, or a wrapper that carries a key and an
 * 8-byte IV. Wrap and ProcessBlock each refuse to run in the wrong direction. ProcessBlock
 * reverses Wrap and returns the payload only when the recovered running value matches the IV.
 */
using System;
using System.Runtime.CompilerServices;

internal class KeyWrapEngine : IStreamCodec2
{
  private readonly IHashSource cipher;
  /// <summary>
  /// Wrapping passes this direction to the cipher and unwrapping passes the opposite, so an inverse
  /// engine swaps both.
  /// </summary>
  private readonly bool forward;
  private readonly byte[] iv = new byte[8];
  private KeyParameter key;
  private bool forWrapping = true;
  /// <summary>
  /// Eight bytes of 0xA6, copied into iv when Init receives a bare key.
  /// </summary>
  private static readonly byte[] DefaultIv = new byte[8]
  {
    (byte) 166,
    (byte) 166,
    (byte) 166,
    (byte) 166,
    (byte) 166,
    (byte) 166,
    (byte) 166,
    (byte) 166
  };

  public KeyWrapEngine(IHashSource cipher)
    : this(cipher, false)
  {
  }

  public KeyWrapEngine(IHashSource cipher, bool inverse)
  {
    this.cipher = cipher;
    this.forward = !inverse;
  }

  [SpecialName]
  public virtual string AlgorithmName() => this.cipher.GetAlgorithmName();

  public virtual void Init(bool forWrapping, ICipherParameters parameters)
  {
    this.forWrapping = forWrapping;
    // A CipherParameters2 is unpacked through copo first, so its inner parameters go through the
    // switch below.
    if (parameters is CipherParameters2 wrapped)
      parameters = wrapped.copo();
    // Parameters of any other type leave key and iv as they were.
    switch (parameters)
    {
      case KeyParameter _:
        this.key = (KeyParameter) parameters;
        Array.Copy((Array) KeyWrapEngine.DefaultIv, 0, (Array) this.iv, 0, 8);
        break;
      case ByteWrapper2 _:
        byte[] ivBytes = ((ByteWrapper2) parameters).ToArray();
        // The IV must be exactly 8 bytes; the key comes from the wrapper's inner parameters.
        if (ivBytes.Length != 8)
          throw new ArgumentException(StringTable2.Lookup(-2077763308), StringTable2.Lookup(-2077763275));
        this.key = (KeyParameter) ((ByteWrapper2) parameters).GetInner();
        Array.Copy((Array) ivBytes, 0, (Array) this.iv, 0, 8);
        break;
    }
  }

  public virtual byte[] Wrap(byte[] input, int offset, int length)
  {
    if (!this.forWrapping)
      throw new InvalidOperationException(StringTable2.Lookup(-2078005612));
    // The input must be a whole number of 8-byte blocks, at least one: 12 bytes fails the multiple
    // check, and 8 bytes takes the single-block path.
    if (length < 8)
      throw new CipherException(StringTable2.Lookup(-2077763294));
    int blockCount = length / 8;
    if (blockCount * 8 != length)
      throw new CipherException(StringTable2.Lookup(-2077763207));
    this.cipher.Initialize(this.forward, (ICipherParameters) this.key);
    // The output is the IV followed by the input, so it is 8 bytes longer than the input, and
    // every round updates it in place.
    byte[] array1 = new byte[length + 8];
    Array.Copy((Array) this.iv, 0, (Array) array1, 0, 8);
    Array.Copy((Array) input, offset, (Array) array1, 8, length);
    // A single block is enciphered once, in one Transform call over the 16-byte array, and the
    // rounds are skipped.
    if (blockCount == 1)
    {
      this.cipher.Transform(array1, 0, array1, 0);
    }
    else
    {
      byte[] array2 = new byte[16];
      // Six rounds over every block, so 2 blocks take 12 cipher calls.
      for (int round = 0; round != 6; ++round)
      {
        for (int block = 1; block <= blockCount; ++block)
        {
          Array.Copy((Array) array1, 0, (Array) array2, 0, 8);
          Array.Copy((Array) array1, 8 * block, (Array) array2, 8, 8);
          this.cipher.Transform(array2, 0, array2, 0);
          // The step counter is n*round + block; for example n=3, round 5, block 3 gives 18. It is
          // XORed big-endian into the first 8 bytes with the lowest byte at index 7, and the loop
          // stops when no bits remain.
          uint counter = (uint) (blockCount * round + block);
          int position = 1;
          while (counter != 0U)
          {
            array2[8 - position] ^= (byte) counter;
            counter >>= 8;
            ++position;
          }
          Array.Copy((Array) array2, 0, (Array) array1, 0, 8);
          Array.Copy((Array) array2, 8, (Array) array1, 8 * block, 8);
        }
      }
    }
    return array1;
  }

  public virtual byte[] ProcessBlock(byte[] input, int offset, int length)
  {
    if (this.forWrapping)
      throw new InvalidOperationException(StringTable2.Lookup(-2078004033));
    // At least two blocks are needed, the running value plus one payload block, and the length
    // must be a multiple of 8.
    if (length < 16)
      throw new CipherException2(StringTable2.Lookup(-2077763189));
    int blockCount = length / 8;
    if (blockCount * 8 != length)
      throw new CipherException2(StringTable2.Lookup(-2077763145));
    this.cipher.Initialize(!this.forward, (ICipherParameters) this.key);
    byte[] numArray1 = new byte[length - 8];
    byte[] numArray2 = new byte[8];
    byte[] array1 = new byte[16];
    // After the decrement, blockCount is the number of payload blocks; with one payload block, the
    // 16 bytes are deciphered in a single call.
    if (--blockCount == 1)
    {
      this.cipher.Transform(input, offset, array1, 0);
      Array.Copy((Array) array1, 0, (Array) numArray2, 0, 8);
      Array.Copy((Array) array1, 8, (Array) numArray1, 0, 8);
    }
    else
    {
      Array.Copy((Array) input, offset, (Array) numArray2, 0, 8);
      Array.Copy((Array) input, offset + 8, (Array) numArray1, 0, length - 8);
      // Rounds and blocks run in reverse of Wrap, and the counter is XORed in before deciphering,
      // which undoes Wrap's order of steps.
      for (int round = 5; round >= 0; --round)
      {
        for (int block = blockCount; block >= 1; --block)
        {
          Array.Copy((Array) numArray2, 0, (Array) array1, 0, 8);
          Array.Copy((Array) numArray1, 8 * (block - 1), (Array) array1, 8, 8);
          uint counter = (uint) (blockCount * round + block);
          int position = 1;
          while (counter != 0U)
          {
            array1[8 - position] ^= (byte) counter;
            counter >>= 8;
            ++position;
          }
          this.cipher.Transform(array1, 0, array1, 0);
          Array.Copy((Array) array1, 0, (Array) numArray2, 0, 8);
          Array.Copy((Array) array1, 8, (Array) numArray1, 8 * (block - 1), 8);
        }
      }
    }
    // If achz of the recovered value and the IV set by Init is false, nothing is returned and
    // CipherException2 is thrown.
    return !ByteArrayHelper.achz(numArray2, this.iv) ? throw new CipherException2(StringTable2.Lookup(-2078004006)) : numArray1;
  }
}
