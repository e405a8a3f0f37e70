/*
 * Holds the mutable state that other code reads and writes through get/set pairs: a reusable byte
 * buffer, five int counters and five uint registers. It also keeps two collections of model
 * objects that grow on demand. Callers fetch models by index without sizing them first, and an
 * entry keeps its identity once created, so state stored in it is not lost when the collection
 * grows.
 */
using System;
using System.Collections.Generic;

#pragma warning disable

internal sealed class DecoderState6 : DataSourceBase<byte[]>
{
    private BufferHolder[] bitModels;

    private List<PenObject2> bitTreeModels;

    private byte[] data;

    private int position;

    private int limit;

    private int lastByte;

    private int count;

    private uint range;

    private uint code;

    private uint low;

    private uint prevByte;

    private uint tag;

    public byte[] Data
    {
        get
        {
            // The 16384-byte buffer is allocated on first access and then returned every time;
            // nothing here clears or replaces it.
            if (data != null)
            {
                return data;
            }
            return data = new byte[16384];
        }
    }

    public int GetPosition()
    {
        return position;
    }

    public void SetPosition(int a)
    {
        position = a;
    }

    public int GetLimit()
    {
        return limit;
    }

    public void SetLimit(int a)
    {
        limit = a;
    }

    public int GetLastByte()
    {
        return lastByte;
    }

    public void SetLastByte(int a)
    {
        lastByte = a;
    }

    public int GetCount()
    {
        return count;
    }

    public void SetCount(int a)
    {
        count = a;
    }

    public uint GetRange()
    {
        return range;
    }

    public void SetRange(uint a)
    {
        range = a;
    }

    public uint GetCode()
    {
        return code;
    }

    public void SetCode(uint a)
    {
        code = a;
    }

    public uint GetLow()
    {
        return low;
    }

    public void SetLow(uint a)
    {
        low = a;
    }

    public uint GetPrevByte()
    {
        return prevByte;
    }

    public void SetPrevByte(uint a)
    {
        prevByte = a;
    }

    public uint GetTag()
    {
        return tag;
    }

    public void SetTag(uint a)
    {
        tag = a;
    }

    /// <summary>
    /// Growing happens before indexing, so any non-negative index is valid; on first use, index 5
    /// creates six models, 0 through 5.
    /// </summary>
    public BufferHolder GetBitModel(int a)
    {
        EnsureBitModels(a);
        return bitModels[a];
    }

    public PenObject2 GetBitTreeModel(int a)
    {
        EnsureBitTreeModels(a);
        return bitTreeModels[a];
    }

    /// <summary>
    /// The first call sizes the array to a + 1. Later calls use Array.Resize, which keeps existing
    /// entries, and fill only the new slots. For example, length 3 with a = 5 resizes to 6 and
    /// creates entries 3 to 5. A smaller index changes nothing.
    /// </summary>
    private void EnsureBitModels(int a)
    {
        if (bitModels == null)
        {
            bitModels = new BufferHolder[a + 1];
            for (int i = 0; i <= a; i++)
            {
                bitModels[i] = new BufferHolder();
            }
            return;
        }
        if (bitModels.Length < a + 1)
        {
            int i = bitModels.Length;
            Array.Resize(ref bitModels, a + 1);
            for (; i <= a; i++)
            {
                bitModels[i] = new BufferHolder();
            }
        }
    }

    /// <summary>
    /// This mirrors EnsureBitModels but appends to the list; with Count 2 and a = 4 it adds three
    /// entries.
    /// </summary>
    private void EnsureBitTreeModels(int a)
    {
        if (bitTreeModels == null)
        {
            bitTreeModels = new List<PenObject2>();
            for (int i = 0; i <= a; i++)
            {
                bitTreeModels.Add(new PenObject2());
            }
            return;
        }
        if (bitTreeModels.Count < a + 1)
        {
            for (int i = bitTreeModels.Count; i <= a; i++)
            {
                bitTreeModels.Add(new PenObject2());
            }
        }
    }
}
