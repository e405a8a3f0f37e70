/*
 * Disposable reader; ReadByte returns its byte via out, while ReadAhead's ref needs an initialized
 * byte.
 */
using System;

internal interface IBitReader : IDisposable
{
    void ReadByte(int count, out byte value);
    void ReadAhead(int count, ref byte value);
}
