/*
 * Wraps an RSA block transform whose engine is created lazily under a lock on the first call. An
 * engine marked recyclable that throws is disposed and replaced by StandardTransform, and the call
 * is retried once. Block sizes come from the modulus bit length and the direction.
 */
using System;
using System.Diagnostics;
using System.Security.Cryptography;

#nullable disable

internal sealed class RecyclingTransform(bool forEncryption, RsaKey key, bool skipFallback = false) : BlockTransform, IDisposable
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly RsaKey key = key;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly bool forEncryption = forEncryption;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly bool skipFallback = true;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly int inputBlockSize = GetInputBlockSize(key.GetModulus().cdsb(), forEncryption);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly int outputBlockSize = GetOutputBlockSize(key.GetModulus().cdsb(), forEncryption);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private TransformHolder current;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private bool initialized;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly object syncRoot = new object();

  public bool IsEncrypting() => this.forEncryption;

  public int InputBlockSize() => this.inputBlockSize;

  public int OutputBlockSize() => this.outputBlockSize;

  /// <summary>
  /// Encryption input must stay below the modulus. A 2048-bit modulus therefore gives (2047)/8 =
  /// 255 input bytes and (2055)/8 = 256 output bytes, and decryption swaps the two sizes.
  /// </summary>
  private static int GetInputBlockSize(int bits, bool forEncryption) => forEncryption ? (bits - 1) / 8 : (bits + 7) / 8;

  private static int GetOutputBlockSize(int bits, bool forEncryption) => forEncryption ? (bits + 7) / 8 : (bits - 1) / 8;

  public int TransformWithRandom(
    byte[] input,
    int inOff,
    int length,
    byte[] output,
    int outOff,
    RandomNumberGenerator random)
  {
    this.EnsureInitialized();
    TransformHolder holder = this.current;
    try
    {
      return holder.Transform.TransformWithRandom(input, inOff, length, output, outOff, random);
    }
    catch when (holder.Recyclable)
    {
      this.Recycle();
      // The retry happens once, on whatever engine current now holds, and a second failure
      // propagates.
      return this.current.Transform.TransformWithRandom(input, inOff, length, output, outOff, random);
    }
  }

  private void Recycle()
  {
    lock (this.syncRoot)
    {
      // The loop runs while current is recyclable, so it exits at once if another thread already
      // swapped the engine. Disposal errors are swallowed so the swap still happens.
      for (TransformHolder holder = this.current; holder.Recyclable; holder = this.current)
      {
        try
        {
          if (holder.Transform is IDisposable transform)
            transform.Dispose();
        }
        catch
        {
        }
        BlockTransform replacement = this.CreateTransform(this.forEncryption, this.key);
        if (replacement == null)
          throw new InvalidOperationException();
        this.current = new TransformHolder { Recyclable = false, Transform = replacement };
      }
    }
  }

  private void EnsureInitialized()
  {
    // The unlocked check skips the lock once setup is done. The check inside the lock stops two
    // threads from both building an engine.
    if (this.initialized)
      return;
    lock (this.syncRoot)
    {
      if (this.initialized)
        return;
      BlockTransform fallbackEngine = null;
      if (!this.skipFallback)
        fallbackEngine = this.CreateFallbackTransform(this.forEncryption, this.key);
      if (fallbackEngine != null)
      {
        this.current = new TransformHolder { Recyclable = true, Transform = fallbackEngine };
      }
      else
      {
        BlockTransform engine = this.CreateTransform(this.forEncryption, this.key);
        if (engine == null)
          throw new InvalidOperationException();
        this.current = new TransformHolder { Recyclable = false, Transform = engine };
      }
      // This is set only after current is assigned, so a failed creation leaves the object
      // uninitialized and the next call tries again.
      this.initialized = true;
    }
  }

  protected BlockTransform CreateTransform(bool forEncryption, RsaKey key)
  {
    return new StandardTransform(forEncryption, key);
  }

  protected BlockTransform CreateFallbackTransform(bool forEncryption, RsaKey key) => BCryptRsaCipher.Create(forEncryption, key);

  public void Dispose()
  {
    // Only a disposable engine is disposed and cleared; otherwise current is left in place.
    if (this.current?.Transform is not IDisposable disposable)
      return;
    disposable.Dispose();
    this.current = null;
  }

  /// <summary>
  /// Pairs an engine with whether it may be replaced after it throws.
  /// </summary>
  private sealed class TransformHolder
  {
    public bool Recyclable;
    public BlockTransform Transform;
  }
}
