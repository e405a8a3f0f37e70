/*
 * Buffer writer contract. The length can be read or set, and the Write overloads accept ints,
 * uints, byte lists or objects. Two of those overloads advance a caller-held position by ref.
 */
using System.Collections.Generic;

internal interface IBufferWriter
{
    int GetLength();

    void Write(int value);

    void Write(uint value);

    void SetLength(int length);

    void Write(int value, int count);

    void Write(IList<byte> data, int offset, object state, int count, ref int position);

    void Write(object value, int count, ref int position);
}
