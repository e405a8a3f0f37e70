/*
 * ReadChunk overloads over a byte list; one returns bytes and updates a position by ref.
 */
using System.Collections.Generic;

internal interface IStreamReader
{
    byte[] ReadChunk(IList<byte> data, ref int position);

    void ReadChunk(IList<byte> data, int offset, int count, int length);
}
