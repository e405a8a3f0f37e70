/*
 * Growable byte store backed by a List<byte>. Each stored byte passes through gta with its index
 * when written and through gsz with its index when read. Dispose empties and drops the list, so
 * any later call throws NullReferenceException.
 */
using System;
using System.Collections.Generic;

internal sealed partial class ByteBuffer2 : IByteAccessor, IDisposable
{
    private List<byte> bytes = new List<byte>();

    public int Count
    {
        get { return bytes.Count; }
    }

    public void Clear()
    {
        bytes.Clear();
    }

    public IByteAccessor CreateNew()
    {
        return new ByteBuffer2();
    }

    public void Dispose()
    {
        Clear();
        bytes = null;
    }

    public void TryReadByte(int a, out byte b)
    {
        b = gsz(bytes[a], a);
    }

    public void UpdateByte(int a, ref byte b)
    {
        // Writes past the end pad the gap. Example: with Count 2 and a = 4, the loop appends
        // gta(0, 2) and gta(0, 3), then gta(b, 4).
        int i = Count;
        while (true)
        {
            if (i > a)
            {
                bytes[a] = gta(b, a);
                return;
            }

            if (i == a)
            {
                bytes.Add(gta(b, i));
                return;
            }

            bytes.Add(gta(0, i));
            i++;
        }
    }
}
