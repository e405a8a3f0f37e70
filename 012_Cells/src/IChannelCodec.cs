/*
 * Contract with a name getter, a flush, a ReadBuffer that returns bytes, and many Write overloads
 * for single bytes, byte ranges and ints. Several of these overloads return an int.
 */
using System;
using System.IO.Compression;

internal interface IChannelCodec
{
    string GetName();

    void Write(bool r, IEquatable t);

    void Write(byte value);

    void Write(byte[] buffer, int offset, int length);

    int Write(byte v, byte[] buffer, int offset);

    int Write(byte[] buffer, int offset, int count, byte[] output, int outOffset);

    int Write(byte[] buffer, int offset);

    byte[] ReadBuffer();

    int Write(int v);

    int ReadAt(int v);

    void Flush();
}
