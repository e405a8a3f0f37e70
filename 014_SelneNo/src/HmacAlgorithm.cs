/*
 * Computes a keyed hash in the HMAC style over two HashState instances supplied by a subclass.
 * SetKey, or Initialize, derives the inner and outer pads from the key. ProcessBlock feeds the
 * inner pad once and then the message to innerHash. FinishHash closes the inner hash, then hashes
 * the outer pad followed by that digest with outerHash. innerHash must be set before SetKey, since
 * keys longer than a block are hashed with it.
 */
using System;
using System.Security.Cryptography;

internal abstract class HmacAlgorithm : HashAlgorithmBase
{
    private bool innerStarted;
    private byte[] innerPad;
    private byte[] outerPad;
    protected byte[] key;
    internal HashState innerHash;
    internal HashState outerHash;
    /// <summary>
    /// Block size in bytes. SetBlockSize must run before the first SetKey, because the pads are
    /// allocated once with whatever size is current then.
    /// </summary>
    private int blockSize = 64; // 512 / 8

    protected HmacAlgorithm()
    {
    }

    /// <summary>
    /// When disposing, zeroes the key and both pad arrays; only the key reference is also set to
    /// null.
    /// </summary>
    protected override void ReleaseResources(bool disposing)
    {
        if (disposing)
        {
            if (this.key != null)
            {
                Array.Clear(this.key, 0, this.key.Length);
            }
            this.key = null;
            if (this.innerPad != null)
            {
                Array.Clear(this.innerPad, 0, this.innerPad.Length);
            }
            if (this.outerPad != null)
            {
                Array.Clear(this.outerPad, 0, this.outerPad.Length);
            }
        }
        base.ReleaseResources(disposing);

    }

    protected override void ProcessBlock(byte[] data, int offset, int count)
    {
        // The inner pad goes in lazily before the first data, and the same flag lets FinishHash
        // handle an empty message.
        if (!this.innerStarted)
        {
            this.innerHash.Update(this.innerPad, 0, this.innerPad.Length);
            this.innerStarted = true;
        }
        this.innerHash.Update(data, offset, count);
    }

    protected override byte[] FinishHash()
    {
        if (!this.innerStarted)
        {
            this.innerHash.Update(this.innerPad, 0, this.innerPad.Length);
            this.innerStarted = true;
        }
        var data = this.innerHash.Final();
        this.outerHash.Update(this.outerPad, 0, this.outerPad.Length);
        this.outerHash.Update(data, 0, data.Length);
        // Clearing the flag makes the next message start with the inner pad again.
        this.innerStarted = false;
        return this.outerHash.Final();
    }

    internal override void Reset()
    {
        this.innerHash.Reset();
        this.outerHash.Reset();
        this.innerStarted = false;
    }

    internal void SetKey(byte[] value)
    {
        if (this.innerPad == null)
        {
            this.innerPad = new byte[this.GetBlockSize()];
        }
        if (this.outerPad == null)
        {
            this.outerPad = new byte[this.GetBlockSize()];
        }
        // Keys up to the block size are copied as they are; longer keys are replaced by their
        // innerHash digest, e.g. a 100-byte key with a 64-byte block becomes a single digest.
        this.key = value.Length <= this.GetBlockSize() ? (byte[]) value.Clone() : this.innerHash.ComputeHash(value);
        this.UpdatePads();
    }

    /// <summary>
    /// Returns a copy, so callers cannot change the stored key.
    /// </summary>
    internal byte[] GetKey() => (byte[]) this.key.Clone();

    /// <summary>
    /// Fills the pads with 0x36 and 0x5C and XORs the key into their leading bytes. A 20-byte key
    /// changes bytes 0 to 19, and bytes 20 onward keep the constant, as if the key were padded with
    /// zeros.
    /// </summary>
    private void UpdatePads()
    {
        for (int index = 0; index < this.GetBlockSize(); ++index)
        {
            this.innerPad[index] = 54;
            this.outerPad[index] = 92;
        }
        for (int index = 0; index < this.key.Length; ++index)
        {
            this.innerPad[index] = (byte) (this.innerPad[index] ^ this.key[index]);
            this.outerPad[index] = (byte) (this.outerPad[index] ^ this.key[index]);
        }
    }

    protected int GetBlockSize() => this.blockSize;

    protected void SetBlockSize(int value) => this.blockSize = value;

    internal void Initialize(byte[] value) => this.SetKey(value);
}
