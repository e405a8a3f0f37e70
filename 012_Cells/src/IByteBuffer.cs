/*
 * Disposable indexed byte store with ref and out accessors, clearing and cloning.
 */
using System;

internal interface IByteBuffer : IDisposable
{
    int Length();
    void Read(int index, out byte value);
    void Write(int index, ref byte value);
    void Clear();
    IByteBuffer Clone();
}
