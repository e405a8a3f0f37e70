/*
 * Disposable byte access by index: it reads through an out value and updates through a ref value.
 */
using System;

internal interface IByteAccessor : IDisposable {
    void TryReadByte(Int32 index, out Byte value);
    void UpdateByte(Int32 index, ref Byte value);
}
