/*
 * Wraps and unwraps a key with a block cipher in CBC mode using two passes. Wrapping appends an
 * 8-byte checksum to the key, encrypts under a random or supplied 8-byte IV, prepends that IV,
 * reverses every byte, and encrypts again under the fixed Iv2. Unwrapping undoes these steps in
 * reverse order and verifies the checksum. Initialize must run first: its forWrapping flag decides
 * whether ReadChunk (wrap) or PeekChunk (unwrap) may be called, and it sets the key and IV fields
 * both share. The cipher object is re-initialized before each pass.
 */
using System;

internal sealed partial class CipherTransform5 : IChunkReader
{
  /// <summary>
  /// The digest and its 20-byte output buffer are reused for every checksum calculation.
  /// </summary>
  private readonly BlockCipher digest = new MacDigest();
  private readonly byte[] digestBuffer = new byte[20];
  private static readonly byte[] Iv2;
  private CbcModeCipher cipher;
  private KeyBytes key;
  private bool forWrapping;
  private CascadeStream parametersWithIv;
  private byte[] iv;

  public void Initialize(bool forWrapping, CipherParameters parameters)
  {
    this.forWrapping = forWrapping;
    this.cipher = new CbcModeCipher(new BaseEngine());
    // An AuthOptionsWrapper is unwrapped into its inner parameters and random source; otherwise a
    // new RandomSource3 supplies the IV bytes.
    RandomSource3 random;
    if (parameters is AuthOptionsWrapper)
    {
      AuthOptionsWrapper withRandom = (AuthOptionsWrapper) parameters;
      parameters = withRandom.GetParameters();
      random = withRandom.GetRandom();
    }
    else
      random = new RandomSource3();
    if (parameters is KeyBytes)
    {
      this.key = (KeyBytes) parameters;
      if (this.forWrapping)
      {
        // Wrapping with a bare key draws a fresh 8-byte IV on each Initialize call.
        this.iv = new byte[8];
        random.NextBytes(this.iv);
        this.parametersWithIv = new CascadeStream((CipherParameters) this.key, this.iv);
      }
    }
    else
    {
      // Parameters that are neither a key nor a key with IV leave key and IV as they were and
      // return without error.
      if (!(parameters is CascadeStream))
        return;
      // A caller-supplied IV is accepted only when wrapping; unwrapping recovers the IV from the
      // wrapped data.
      if (!forWrapping)
        throw new global::System.ArgumentException(StringPool.Lookup(-188386022));
      this.parametersWithIv = (CascadeStream) parameters;
      this.iv = this.parametersWithIv.GetIV();
      this.key = (KeyBytes) this.parametersWithIv.GetParameters();
      if (this.iv.Length != 8)
        throw new global::System.ArgumentException(StringPool.Lookup(-188385835), StringPool.Lookup(-188385876));
    }
  }

  [global::System.Runtime.CompilerServices.SpecialName]
  public string GetText()
  {
    return StringPool.Lookup(-188386005);
  }

  public byte[] ReadChunk(byte[] input, int offset, int length)
  {
    if (!this.forWrapping)
      throw new global::System.InvalidOperationException(StringPool.Lookup(-188385871));
    // The input slice is copied, so the caller's array is not written to.
    byte[] a = new byte[length];
    global::System.Array.Copy((global::System.Array) input, offset, (global::System.Array) a, 0, length);
    byte[] destinationArray1 = this.CalculateChecksum(a);
    byte[] destinationArray2 = new byte[a.Length + destinationArray1.Length];
    global::System.Array.Copy((global::System.Array) a, 0, (global::System.Array) destinationArray2, 0, a.Length);
    global::System.Array.Copy((global::System.Array) destinationArray1, 0, (global::System.Array) destinationArray2, a.Length, destinationArray1.Length);
    // The value GetPosition returns is used as the block size; key plus checksum must fill whole
    // blocks, e.g. a 24-byte key plus 8 checksum bytes makes 32, four 8-byte blocks.
    int cipherBlockSize = this.cipher.GetPosition();
    if (destinationArray2.Length % cipherBlockSize != 0)
      throw new global::System.InvalidOperationException(StringPool.Lookup(-188385902));
    this.cipher.Initialize(true, (CipherParameters) this.parametersWithIv);
    byte[] numArray = new byte[destinationArray2.Length];
    // Blocks are handed over one at a time in order; CBC chaining between them is carried by the
    // cipher after Initialize.
    for (int pos = 0; pos != destinationArray2.Length; pos += cipherBlockSize)
      this.cipher.TransformBlock(destinationArray2, pos, numArray, pos);
    // The first-pass result is the IV followed by the ciphertext, 40 bytes in the 32-byte example,
    // and this whole buffer is then reversed.
    byte[] destinationArray3 = new byte[this.iv.Length + numArray.Length];
    global::System.Array.Copy((global::System.Array) this.iv, 0, (global::System.Array) destinationArray3, 0, this.iv.Length);
    global::System.Array.Copy((global::System.Array) numArray, 0, (global::System.Array) destinationArray3, this.iv.Length, numArray.Length);
    byte[] sourceArray = CipherTransform5.Reverse(destinationArray3);
    CascadeStream ivParameters = new CascadeStream((CipherParameters) this.key, CipherTransform5.Iv2);
    this.cipher.Initialize(true, (CipherParameters) ivParameters);
    // The second pass encrypts the reversed buffer in place and returns it as the wrapped key.
    for (int pos = 0; pos != sourceArray.Length; pos += cipherBlockSize)
      this.cipher.TransformBlock(sourceArray, pos, sourceArray, pos);
    return sourceArray;
  }

  public byte[] PeekChunk(byte[] input, int offset, int length)
  {
    if (this.forWrapping)
      throw new global::System.InvalidOperationException(StringPool.Lookup(-188386177));
    if (input == null)
      throw new CryptoException2(StringPool.Lookup(-188386222));
    // Input must be a whole number of blocks; it is decrypted under Iv2 into a new array, leaving
    // input untouched.
    int cipherBlockSize = this.cipher.GetPosition();
    if (length % cipherBlockSize != 0)
      throw new CryptoException2(StringPool.Lookup(-188386243) + cipherBlockSize.ToString());
    CascadeStream ivParameters = new CascadeStream((CipherParameters) this.key, CipherTransform5.Iv2);
    this.cipher.Initialize(false, (CipherParameters) ivParameters);
    byte[] a = new byte[length];
    for (int pos = 0; pos != a.Length; pos += cipherBlockSize)
      this.cipher.TransformBlock(input, offset + pos, a, pos);
    // Undoing the reversal puts the inner IV in the first 8 bytes and the first-pass ciphertext
    // after it.
    byte[] reversed = CipherTransform5.Reverse(a);
    // Unwrapping replaces the stored iv and parametersWithIv with the recovered IV.
    this.iv = new byte[8];
    byte[] destinationArray = new byte[reversed.Length - 8];
    global::System.Array.Copy((global::System.Array) reversed, 0, (global::System.Array) this.iv, 0, 8);
    global::System.Array.Copy((global::System.Array) reversed, 8, (global::System.Array) destinationArray, 0, reversed.Length - 8);
    this.parametersWithIv = new CascadeStream((CipherParameters) this.key, this.iv);
    this.cipher.Initialize(false, (CipherParameters) this.parametersWithIv);
    byte[] numArray = new byte[destinationArray.Length];
    for (int pos = 0; pos != numArray.Length; pos += cipherBlockSize)
      this.cipher.TransformBlock(destinationArray, pos, numArray, pos);
    // The last 8 decrypted bytes are the checksum; the bytes before them are the key, returned
    // only if the checksum matches, else CryptoException2 is thrown.
    byte[] sourceArray = new byte[numArray.Length - 8];
    byte[] numArray1 = new byte[8];
    global::System.Array.Copy((global::System.Array) numArray, 0, (global::System.Array) sourceArray, 0, numArray.Length - 8);
    global::System.Array.Copy((global::System.Array) numArray, numArray.Length - 8, (global::System.Array) numArray1, 0, 8);
    if (!this.CheckChecksum(sourceArray, numArray1))
      throw new CryptoException2(StringPool.Lookup(-188386273));
    return sourceArray;
  }

  private byte[] CalculateChecksum(byte[] data)
  {
    this.digest.WriteBytes(data, 0, data.Length);
    this.digest.CopyTo(this.digestBuffer, 0);
    // Only the first 8 of the 20 digest output bytes form the checksum.
    byte[] checksum = new byte[8];
    global::System.Array.Copy((global::System.Array) this.digestBuffer, 0, (global::System.Array) checksum, 0, 8);
    return checksum;
  }

  /// <summary>
  /// The checksum is recomputed from the data and compared with ByteUtil.AreEqual.
  /// </summary>
  private bool CheckChecksum(byte[] data, byte[] checksum) => ByteUtil.AreEqual(this.CalculateChecksum(data), checksum);

  /// <summary>
  /// Builds a new array in reverse order; the input array is not changed.
  /// </summary>
  private static byte[] Reverse(byte[] data)
  {
    byte[] numArray = new byte[data.Length];
    for (int index = 0; index < data.Length; index++)
      numArray[index] = data[data.Length - (index + 1)];
    return numArray;
  }
}
