/*
 * Byte buffer built on ix that keeps its bytes in a growable list and drops that list on Dispose.
 */
using System;
using System.Collections.Generic;

internal sealed class ByteBuffer2 : ix, IDisposable
{
    private System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();

    public ByteBuffer2()
    {
    }

    public void Dispose()
    {
        base.Dispose();
        this.bytes = null;
    }
}
