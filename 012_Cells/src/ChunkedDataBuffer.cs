/*
 * Packs rows of 16-bit values into one record of kind 181 plus extra PacketWriter2 chunks, with
 * each payload holding at most 8224 bytes. LoadChunks has to run before Write, because Write sends
 * the main payload and then every continuation in order. Chunk sizes are worked out from the first
 * row's length, so every row is expected to have as many values as the first.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class ChunkedDataBuffer : PayloadRecord
{
    private ArrayList continuations;

    internal ChunkedDataBuffer()
    {
        SetKind((short)181);
    }

    internal void LoadChunks(List<DataRow2> rows)
    {
        continuations = null;
        // Calling LoadChunks again drops any earlier continuations. With no rows the record gets
        // an 8-byte payload of zeros.
        if (rows == null || rows.Count == 0)
        {
            SetSize((short)8);
            payload = new byte[GetSize()];
            return;
        }

        // Each value takes 2 bytes: a row of 4 values gives rowSize 8 and 8224/8 = 1028 whole rows
        // per chunk, with nothing left over.
        int rowSize = rows[0].Values.Length * 2;
        int rowsPerChunk = 8224 / rowSize;
        int remainder = 8224 % rowSize;
        int offset = 0;

        if (rowsPerChunk >= rows.Count)
        {
            SetSize((short)(rowSize * rows.Count));
            payload = new byte[GetSize()];
            foreach (DataRow2 row in rows)
            {
                CopyRow(row.Values, payload, offset);
                offset += rowSize;
            }
            return;
        }

        continuations = new ArrayList();

        // Rows split evenly at chunk boundaries here. For example, 3000 rows of 8 bytes go into
        // chunks of 1028, 1028 and 944 rows, and the last chunk is sized to the rows that are
        // left.
        if (remainder == 0)
        {
            byte[] target = null;
            for (int i = 0; i < rows.Count; i++)
            {
                if (i == 0)
                {
                    SetSize((short)(rowsPerChunk * rowSize));
                    payload = new byte[GetSize()];
                    target = payload;
                }
                else if (i % rowsPerChunk == 0)
                {
                    PacketWriter2 chunk = new PacketWriter2();
                    int left = rows.Count - i;
                    target = new byte[(left > rowsPerChunk ? rowsPerChunk : left) * rowSize];
                    chunk.SetPayload(target);
                    continuations.Add(chunk);
                    offset = 0;
                }
                CopyRow(rows[i].Values, target, offset);
                offset += rowSize;
            }
            return;
        }

        // Here a row is cut across a chunk boundary so that every full chunk is exactly 8224
        // bytes. For example, with 3 values (rowSize 6), 1370 rows take 8220 bytes. The next row's
        // first 2 values fill the last 4 bytes, and its third value opens the next chunk.
        byte[] buffer = null;
        int count = 0;
        for (int i = 0; i < rows.Count; i++, count++)
        {
            if (i == 0)
            {
                SetSize((short)8224);
                payload = new byte[GetSize()];
                buffer = payload;
            }
            else if (count == rowsPerChunk)
            {
                int[] values = rows[i].Values;
                int k = 0;
                for (; k < remainder / 2; k++)
                {
                    Array.Copy(BitConverter.GetBytes((ushort)values[k]), 0, buffer, offset, 2);
                    offset += 2;
                }
                PacketWriter2 chunk = new PacketWriter2();
                int carried = rowSize - remainder;
                // The loop increment then brings count to 0 on the next row. The carried bytes sit
                // at the front of the new buffer, so rowsPerChunk and remainder are recomputed
                // from the space left after them.
                count = -1;
                rowsPerChunk = (8224 - carried) / rowSize;
                remainder = (8224 - carried) % rowSize;
                int left = rows.Count - i - 1;
                // The last chunk is sized to the rows that remain plus the carried bytes. In the
                // rowSize-6 example with exactly 1371 rows, no rows remain and the new buffer is 2
                // bytes.
                buffer = new byte[left > rowsPerChunk ? 8224 : left * rowSize + carried];
                chunk.SetPayload(buffer);
                continuations.Add(chunk);
                offset = 0;
                for (; k < values.Length; k++)
                {
                    Array.Copy(BitConverter.GetBytes((ushort)values[k]), 0, buffer, offset, 2);
                    offset += 2;
                }
                continue;
            }
            CopyRow(rows[i].Values, buffer, offset);
            offset += rowSize;
        }
    }

    internal static void CopyRow(int[] values, byte[] target, int offset)
    {
        for (int i = 0; i < values.Length; i++)
        {
            // Zero values are skipped because a new byte array is already zero. Each value is cut
            // to its low 16 bits and laid out in BitConverter's platform byte order.
            if (values[i] != 0)
            {
                Array.Copy(BitConverter.GetBytes((ushort)values[i]), 0, target, offset, 2);
            }
            offset += 2;
        }
    }

    internal override void Write(ByteSink2 sink)
    {
        // The record's own payload goes first, then each continuation in the order it was added.
        base.Write(sink);
        if (continuations != null)
        {
            foreach (PacketWriter2 chunk in continuations)
            {
                chunk.Write(sink);
            }
        }
    }
}
