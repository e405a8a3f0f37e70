/*
 * Computes an HMAC over HashEngine. SetKey pads the key, stores the hash state after the outer pad
 * and leaves the working digest primed with the inner pad. Update feeds message bytes. Finish
 * completes the inner hash, hashes it from the stored outer state, then restores the inner state
 * so the same key can sign the next message. SetKey must run before Update or Finish.
 */
using System;

internal sealed class KeyedDigest
{
    public KeyedDigest()
    {
        // The digest field initializer has already run here, so its sizes can be used to size the
        // buffers.
        this.digestSize = digest.GetDigestSize();
        this.blockSize = digest.GetBlockSize();
        this.inputPad = new byte[this.blockSize];
        this.outputBuffer = new byte[this.blockSize + this.digestSize];
    }
    public void SetKey( byte[] key )
    {
        this.digest.Reset();
        int length = key.Length;
        // A key longer than one block is hashed first. For example, a 100-byte key with a 64-byte
        // block becomes a digestSize-byte key, which is then zero-padded to 64 bytes.
        if ( length > this.blockSize )
        {
            this.digest.Update( key, 0, length );
            this.digest.DoFinal( this.inputPad, 0 );
            length = this.digestSize;
        }
        else
        {
            Array.Copy( key, 0, this.inputPad, 0, length );
        }
        Array.Clear( this.inputPad, length, this.blockSize - length );
        // The first blockSize bytes of outputBuffer hold the outer pad; its tail later receives
        // the inner hash.
        Array.Copy( this.inputPad, 0, this.outputBuffer, 0, this.blockSize );
        KeyedDigest.XorPad( this.inputPad, this.blockSize, (byte)54 );
        KeyedDigest.XorPad( this.outputBuffer, this.blockSize, (byte)92 );
        this.outerState = this.digest.Copy();
        this.outerState.Update( this.outputBuffer, 0, this.blockSize );
        this.digest.Update( this.inputPad, 0, this.inputPad.Length );
        this.innerState = this.digest.Copy();
    }
    public int DigestLength()
    {
        return this.digestSize;
    }
    public void Update( byte[] input, int offset, int count )
    {
        this.digest.Update( input, offset, count );
    }
    public int Finish( byte[] output, int offset )
    {
        this.digest.DoFinal( this.outputBuffer, this.blockSize );
        this.digest.Restore( this.outerState );
        this.digest.Update( this.outputBuffer, this.blockSize, this.digest.GetDigestSize() );
        int written = this.digest.DoFinal( output, offset );
        Array.Clear( this.outputBuffer, this.blockSize, this.digestSize );
        this.digest.Restore( this.innerState );
        return written;
    }
    private static void XorPad( byte[] data, int length, byte value )
    {
        for ( int index = 0; index < length; ++index )
        {
            data[index] ^= value;
        }
    }
    private readonly int digestSize;
    private readonly int blockSize;
    private HashEngine innerState;
    private HashEngine outerState;
    private readonly byte[] inputPad;
    private readonly byte[] outputBuffer;
    private readonly HashEngine digest = new HashEngine();
}
