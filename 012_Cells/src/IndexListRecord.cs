/*
 * Builds the body of record type 51 as a 4-byte pair count, followed by each pair's First and
 * Second as 4-byte ints. Three pairs take 4 + 3 * 8 = 28 bytes, and BitConverter writes them in
 * the machine's byte order.
 */
using System;
using System.Collections.Generic;

internal sealed class IndexListRecord : RecordBase3
{
    public IndexListRecord(List<IndexPair> pairs)
    {
        typeCode = 51;
        int length = 4 + pairs.Count * 8;
        bodyBytes = new byte[length];
        int offset = 0;
        Array.Copy(BitConverter.GetBytes(pairs.Count), 0, bodyBytes, offset, 4);
        offset += 4;
        foreach (IndexPair pair in pairs)
        {
            Array.Copy(BitConverter.GetBytes(pair.First), 0, bodyBytes, offset, 4);
            offset += 4;
            Array.Copy(BitConverter.GetBytes(pair.Second), 0, bodyBytes, offset, 4);
            offset += 4;
        }
    }
}
