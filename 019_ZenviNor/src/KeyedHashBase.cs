/*
 * Computes an HMAC-style keyed digest over two hash transforms. The inner hash takes the inner pad
 * and then the message, and the outer hash takes the outer pad and then the inner result. ApplyKey
 * must run before any data arrives, because it builds both pads. ProcessBlock and FinishBlock
 * share the innerStarted flag so that the inner pad is fed once per message, and FinishBlock or
 * Reset clears the flag for the next message.
 */
#nullable disable
using System;

#nullable enable

internal abstract class KeyedHashBase : BufferedTransform
{
    private bool innerStarted;
    private byte[] innerPad;
    private byte[] outerPad;
    protected byte[] key;
    internal HashTransform innerHash;
    internal HashTransform outerHash;
    /// <summary>
    /// Block size in bytes, which sets the length of both pads; a subclass must change it before
    /// the first key is applied.
    /// </summary>
    private int blockSize = 64;

    protected KeyedHashBase()
    {
    }

    protected override void ReleaseResources(bool disposing)
    {
        // On dispose, the key and both pads are zeroed, so these arrays no longer hold key-derived
        // bytes.
        if (disposing)
        {
            if (this.key != null)
                Array.Clear((Array) this.key, 0, this.key.Length);
            this.key = (byte[]) null;
            if (this.innerPad != null)
                Array.Clear((Array) this.innerPad, 0, this.innerPad.Length);
            if (this.outerPad != null)
                Array.Clear((Array) this.outerPad, 0, this.outerPad.Length);
        }
        base.ReleaseResources(disposing);
    }

    protected override void ProcessBlock(byte[] data, int offset, int count)
    {
        if (!this.innerStarted)
        {
            this.innerHash.dfkj(this.innerPad, 0, this.innerPad.Length);
            this.innerStarted = true;
        }
        this.innerHash.dfkj(data, offset, count);
    }

    protected override byte[] FinishBlock()
    {
        // An empty message still needs the inner pad, so the pad is fed here when no block came
        // before.
        if (!this.innerStarted)
        {
            this.innerHash.dfkj(this.innerPad, 0, this.innerPad.Length);
            this.innerStarted = true;
        }
        byte[] inputBuffer = this.innerHash.dfkk();
        this.outerHash.dfkj(this.outerPad, 0, this.outerPad.Length);
        this.outerHash.dfkj(inputBuffer, 0, inputBuffer.Length);
        this.innerStarted = false;
        return this.outerHash.dfkk();
    }

    internal override void Reset()
    {
        this.innerHash.dfki();
        this.outerHash.dfki();
        this.innerStarted = false;
    }

    internal void ApplyKey(byte[] value)
    {
        // The pads are allocated only for the first key, at the block size in force at that
        // moment.
        if (this.innerPad == null)
            this.innerPad = new byte[this.GetBlockSize()];
        if (this.outerPad == null)
            this.outerPad = new byte[this.GetBlockSize()];
        // A key longer than the block size is replaced by the result of innerHash.aniv. A shorter
        // or equal key is cloned, so later changes to the caller's array do not affect it.
        this.key = value.Length <= this.GetBlockSize() ? (byte[]) value.Clone() : this.innerHash.aniv(value);
        this.InitializePads();
    }

    internal byte[] GetKey() => (byte[]) this.key.Clone();

    private void InitializePads()
    {
        // Each pad starts as a constant byte and is XORed with the key over the key's length only,
        // which amounts to zero-padding the key. For example, key byte 0x01 gives an inner byte of
        // 54 ^ 1 = 55 and an outer byte of 92 ^ 1 = 93.
        for (int index = 0; index < this.GetBlockSize(); ++index)
        {
            this.innerPad[index] = (byte) 54;
            this.outerPad[index] = (byte) 92;
        }
        for (int index = 0; index < this.key.Length; ++index)
        {
            this.innerPad[index] ^= this.key[index];
            this.outerPad[index] ^= this.key[index];
        }
    }

    protected int GetBlockSize() => this.blockSize;

    protected void SetBlockSize(int size) => this.blockSize = size;

    internal void SetKey(byte[] value) => this.ApplyKey(value);
}
