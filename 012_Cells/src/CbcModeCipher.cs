/*
 * Chains blocks of an inner block transform in cipher block chaining mode. Initialize takes an
 * optional CascadeStream holding the IV, unwraps the inner parameters and calls Reset, which loads
 * the IV into the chaining register. Each TransformBlock then encrypts or decrypts one block. It
 * leaves the register holding the latest ciphertext block for the next call.
 */
using System;

internal sealed class CbcModeCipher : IStreamTransform
{
  private byte[] iv;
  /// <summary>
  /// register holds the IV after Reset and the previous ciphertext block after each block.
  /// </summary>
  private byte[] register;
  private byte[] nextRegister;
  private int blockSize;
  private IStreamTransform cipher;
  private bool encrypting;

  public CbcModeCipher(IStreamTransform cipher)
  {
    this.cipher = cipher;
    // The block size is taken from the inner transform's GetPosition and sizes all three buffers.
    this.blockSize = cipher.GetPosition();
    this.iv = new byte[this.blockSize];
    this.register = new byte[this.blockSize];
    this.nextRegister = new byte[this.blockSize];
  }

  public IStreamTransform InnerCipher() => this.cipher;

  /// <summary>
  /// When parameters are null the inner transform keeps its current setup, which is allowed only if
  /// the direction is unchanged; either way Reset restarts the chain from the IV.
  /// </summary>
  public void Initialize(bool encrypting, CipherParameters parameters)
  {
    bool wasEncrypting = this.encrypting;
    this.encrypting = encrypting;
    if ((object) parameters is CascadeStream)
    {
      CascadeStream parametersWithIv = (CascadeStream) (object) parameters;
      byte[] vector = parametersWithIv.GetVector();
      // A 16-byte block needs exactly a 16-byte vector.
      if (vector.Length != this.blockSize)
        throw new ArgumentException(StringPool.Lookup(-188372610));
      Array.Copy((Array) vector, 0, (Array) this.iv, 0, vector.Length);
      parameters = parametersWithIv.GetParameters();
    }
    this.Reset();
    if (parameters != null)
      this.cipher.Initialize(this.encrypting, parameters);
    else if (wasEncrypting != this.encrypting)
      throw new ArgumentException(StringPool.Lookup(-188372680));
  }

  public string GetText() => this.cipher.GetText() + StringPool.Lookup(-188372484);

  public bool IsDone() => false;

  public int GetPosition() => this.cipher.GetPosition();

  public int TransformBlock(byte[] input, int inputOffset, byte[] output, int outputOffset)
  {
    return this.encrypting ? this.EncryptBlock(input, inputOffset, output, outputOffset) : this.DecryptBlock(input, inputOffset, output, outputOffset);
  }

  public void Reset()
  {
    Array.Copy((Array) this.iv, 0, (Array) this.register, 0, this.iv.Length);
    Array.Clear((Array) this.nextRegister, 0, this.nextRegister.Length);
    this.cipher.Reset();
  }

  private int EncryptBlock(byte[] input, int inputOffset, byte[] output, int outputOffset)
  {
    // Only the input length is checked here.
    if (inputOffset + this.blockSize > input.Length)
      throw new CipherException2(StringPool.Lookup(-188386451));
    for (int index = 0; index < this.blockSize; ++index)
      this.register[index] ^= input[inputOffset + index];
    int num = this.cipher.TransformBlock(this.register, 0, output, outputOffset);
    // The ciphertext just written is copied back so the next block XORs against it.
    Array.Copy((Array) output, outputOffset, (Array) this.register, 0, this.register.Length);
    return num;
  }

  private int DecryptBlock(byte[] input, int inputOffset, byte[] output, int outputOffset)
  {
    if (inputOffset + this.blockSize > input.Length)
      throw new CipherException2(StringPool.Lookup(-188386451));
    // The ciphertext is saved before decrypting because input and output may be the same array,
    // and the next block needs it for chaining.
    Array.Copy((Array) input, inputOffset, (Array) this.nextRegister, 0, this.blockSize);
    int num = this.cipher.TransformBlock(input, inputOffset, output, outputOffset);
    for (int index = 0; index < this.blockSize; ++index)
      output[outputOffset + index] ^= this.register[index];
    // Swapping the arrays makes the saved ciphertext the register without allocating.
    byte[] previous = this.register;
    this.register = this.nextRegister;
    this.nextRegister = previous;
    return num;
  }
}
