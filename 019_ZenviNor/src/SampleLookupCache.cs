/*
 * Caches the CountCycle value of a TriangleMeshTopology for every index below its capacity, once
 * as sbytes clamped to 127 and once as uncapped ints. Each copy is built once by its Ensure method
 * and dropped by its Clear method. The read methods index the arrays directly, so the matching
 * Ensure call must come first. GetSByte and GetInt map an index through GetItemSize, while the
 * FromSource methods map it through GetCornerAt.
 */
using System;

internal sealed class SampleLookupCache
{
    private TriangleMeshTopology topology;

    private sbyte[] sbyteCache;

    private int[] intCache;

    public SampleLookupCache(TriangleMeshTopology topology)
    {
        this.topology = topology;
    }
    /// <summary>
    /// An index of -1 passes straight through as -1. Other indices are mapped first and then
    /// range-checked by ReadSByte.
    /// </summary>
    public sbyte GetSByte(int index)
    {
        if (index == -1)
        {
            return -1;
        }
        return ReadSByte(topology.GetItemSize(index));
    }
    public int GetInt(int index)
    {
        if (index == -1)
        {
            return -1;
        }
        return ReadInt(topology.GetItemSize(index));
    }
    public int GetCachedInt(int index)
    {
        return intCache[index];
    }
    public void EnsureSByteCache()
    {
        if (sbyteCache == null)
        {
            int num = topology.GetCapacity();
            sbyteCache = new sbyte[num];
            for (int i = 0; i < num; i++)
            {
                // A cycle count of 200 is stored as 127, so sbyte readers cannot tell counts above
                // 127 apart.
                sbyteCache[i] = (sbyte)Math.Min(sbyte.MaxValue, topology.CountCycle(i));
            }
        }
    }
    public void EnsureIntCache()
    {
        if (intCache == null)
        {
            int num = topology.GetCapacity();
            intCache = new int[num];
            for (int i = 0; i < num; i++)
            {
                intCache[i] = topology.CountCycle(i);
            }
        }
    }
    public sbyte GetSByteFromSource(int index)
    {
        return GetCachedSByte(topology.GetCornerAt(index));
    }
    public int GetIntFromSource(int index)
    {
        return GetCachedInt(topology.GetCornerAt(index));
    }
    /// <summary>
    /// Both -1 and indices at or above the capacity give -1 instead of reading the cache.
    /// </summary>
    public sbyte ReadSByte(int index)
    {
        if (index == -1 || index >= topology.GetCapacity())
        {
            return -1;
        }
        return GetCachedSByte(index);
    }
    public sbyte GetCachedSByte(int index)
    {
        return sbyteCache[index];
    }
    public int ReadInt(int index)
    {
        if (index == -1 || index >= topology.GetCapacity())
        {
            return -1;
        }
        return GetCachedInt(index);
    }
    public void ClearSByteCache()
    {
        sbyteCache = null;
    }
    public void ClearIntCache()
    {
        intCache = null;
    }
    public bool HasNoCache()
    {
        if (sbyteCache == null && intCache == null)
        {
            return true;
        }
        return false;
    }
}
