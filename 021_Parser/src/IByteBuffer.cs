/*
 * Disposable byte buffer that reads a byte by index into an out value and updates a byte by index
 * through a ref value.
 */
using System;

internal interface IByteBuffer : IDisposable
{
    void TryReadByte(int index, out byte value);
    void UpdateByte(int index, ref byte value);
}
