/*
 * Holds a cipher context handle and a key handle built from a source object. The constructor reads
 * an algorithm id and derives the block size and two settings from it. It then opens the context
 * and imports the key bytes and key name into it. Dispose releases both handles and nulls them, so
 * a second call does nothing.
 */
using System;

internal sealed partial class NativeCipherHandle : BufferedReaderBase, IDisposable
{
    protected d.enq contextHandle;
    protected d.c keyHandle;
    protected int blockSize;
    private int inputOffset;
    private int inputLength;
    private byte[] inputBuffer;
    private byte[] outputBuffer;
    private bool isFinal;
    protected NativeCipherHandle(bool encrypt, cxb source)
    {
        if (source is null)
        {
            throw new ArgumentNullException("raster");
        }

        int algorithm = source.afhz().acwu();
        blockSize = aeaf(algorithm);
        this.mod(mod(algorithm, encrypt));
        this.moe(moe(algorithm, encrypt));
        // The context must be opened first, because the key import takes contextHandle as input
        // and outputs keyHandle.
        d.abnp(d.abnq(out contextHandle, "set in memory", 0u));
        string keyName;
        byte[] keyData = __n3f8bddc0da4d1a831eb7cee4(source, out keyName);
        d.abnp(d.abnq(contextHandle, IntPtr.Zero, keyName, IntPtr.Zero, out keyHandle, keyData, keyData.Length, 64u));
    }
    private static bool isSupported = true;
    public void Dispose()
    {
        if (contextHandle != null)
        {
            contextHandle.Dispose();
            contextHandle = null;
        }

        if (keyHandle != null)
        {
            keyHandle.Dispose();
            keyHandle = null;
        }
    }
}
