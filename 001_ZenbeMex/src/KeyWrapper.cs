/*
 * Wraps a key by having the transform from its parameters encapsulate a fresh secret, using the
 * stored random source. The secret is returned together with its encapsulation. KeyWrapResult
 * holds such a pair and is disposable.
 */
using System;

internal sealed partial class KeyWrapper : CryptoProviderBase
{
  private RandomSource random;

  public KeyWrapper(RandomSource random) => this.random = random;

  public IChunkReader WrapKey(AsymmetricKey key)
  {
    // If the key is not a ByteBuffer4, this cast throws InvalidCastException.
    ByteBuffer4 buffer = (ByteBuffer4)(object) key;
    BlockTransform transform = buffer.GetParameters().GetTransform();
    // Both buffers are sized by the transform and filled by Encapsulate.
    byte[] encapsulation = new byte[transform.GetEncapsulationSize()];
    byte[] secret = new byte[transform.GetSecretSize()];
    transform.Encapsulate(encapsulation, secret, buffer.payload, this.random);
    return new SecretWrapper.WrapResult(secret, encapsulation);
  }

  public sealed partial class KeyWrapResult : IChunkReader, IDisposable
  {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private volatile bool disposed;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private byte[] secret;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private byte[] encapsulation;

    public KeyWrapResult(byte[] secret, byte[] encapsulation)
    {
      this.secret = secret;
      this.encapsulation = encapsulation;
    }

    public void Dispose()
    {
      // Disposal goes through Dispose(bool) and then suppresses finalization.
      this.Dispose(true);
      GC.SuppressFinalize((object) this);
    }
  }
}
