/*
 * Base for hash algorithms: subclasses absorb bytes in ProcessBlock and produce the digest in
 * FinishHash, and ComputeHash runs both over one whole array. Disposal, reached through Release,
 * wipes and drops the key.
 */
using System;

internal abstract class HashAlgorithmBase : IDisposable
{
    protected int Position;
    protected internal byte[] key;
    private bool _isDisposed;

    protected abstract void ProcessBlock(byte[] result, int offset, int count);
    protected abstract byte[] FinishHash();
    internal abstract void Reset();

    internal void Release()
    {
        ((IDisposable)this).Dispose();
    }

    internal byte[] ComputeHash(byte[] val)
    {
        this.ProcessBlock(val, 0, val.Length);
        return this.FinishHash();
    }

    protected virtual void ReleaseResources(bool disposing)
    {
        if (disposing)
        {
            if (key != null)
            {
                // The key bytes are zeroed before the reference is dropped, so the array no longer
                // holds them.
                System.Array.Clear(key, 0, key.Length);
            }
            key = null;
            _isDisposed = true;
        }
    }

    void IDisposable.Dispose()
    {
        ReleaseResources(true);
        System.GC.SuppressFinalize(this);
    }

    internal virtual byte[] CloneBuffer()
    {
        // After disposal key is null and this throws, so call it only before Release.
        return (byte[])this.key.Clone();
    }

    internal virtual int Length()
    {
        return this.Position;
    }
}
