/*
 * Disposable contract for single-byte reads and writes at offsets, plus a flush and a clone.
 */
using System;

internal interface IByteCursor : IDisposable
{
    int GetPosition();

    void Read(int iOff, out byte val);

    void Write(int iOff, ref byte val);

    void Flush();

    IByteCursor Clone();
}
