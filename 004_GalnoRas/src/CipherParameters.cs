/*
 * Holds a cipher key, its declared size, a nonce and an IV. The constructor stores the arrays it
 * is given without copying them, and each getter returns that same reference, so callers share
 * them.
 */
#nullable enable
internal class CipherParameters : ICipherParameters
{
  private readonly byte[] iv;
  private readonly byte[] nonce;
  private readonly KeyParameter key;
  private readonly int keySize;

  public CipherParameters(KeyParameter key, int keySize, byte[] nonce, byte[] iv)
  {
    this.key = key;
    this.nonce = nonce;
    this.keySize = keySize;
    this.iv = iv;
  }

  public virtual KeyParameter GetKeyInfo() => this.key;

  public virtual int GetKeySize() => this.keySize;

  public virtual byte[] GetIv() => this.iv;

  public virtual byte[] GetNonce() => this.nonce;
}
