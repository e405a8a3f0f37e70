/*
 * Reads and exposes ushort code lists and code pairs. ReadBody seeks to size, then reads in fixed
 * order: the primary list, a tail count with its codes, the secondary list, and finally the
 * counted pairs. At the end the pairs are checked against GetTailCount. The getters return copied
 * arrays.
 */
using System.Collections.Generic;

/// <summary>
/// Font table holding primary, tail and secondary code lists and a list of code pairs.
/// </summary>
internal sealed class LookupTable : RecordBase
{
    private List<ushort> primaryCodes;
    private List<ushort> secondaryCodes;
    private List<ushort> tailCodes = new List<ushort>();
    private List<VersionInfo> pairs = new List<VersionInfo>();

    internal LookupTable(long offset)
        : base(offset)
    {
    }

    public int GetPrimaryCount()
    {
        return primaryCodes.Count;
    }

    public ushort[] GetPrimaryCodes()
    {
        return primaryCodes.ToArray();
    }

    public int GetTailCount()
    {
        // The loop in ReadBody stores one code fewer than the count read, so adding one gives back
        // the count as written. For example, a stored 3 yields two codes and returns 3, and a
        // stored 0 reads no codes and returns 1.
        return tailCodes.Count + 1;
    }

    public ushort[] GetTailCodes()
    {
        return tailCodes.ToArray();
    }

    public int GetSecondaryCount()
    {
        return secondaryCodes.Count;
    }

    public ushort[] GetSecondaryCodes()
    {
        return secondaryCodes.ToArray();
    }

    public int GetPairCount()
    {
        return pairs.Count;
    }

    public VersionInfo GetPair(int index)
    {
        return pairs[index];
    }

    public VersionInfo[] GetPairs()
    {
        return pairs.ToArray();
    }

    internal override void ReadBody(BigEndianReader5 reader)
    {
        reader.Seek(size);
        primaryCodes = RecordBase.ReadUShortList(reader);
        ushort tailCount = reader.ReadUInt16();
        for (int i = 0; i < tailCount - 1; i++)
        {
            tailCodes.Add(reader.ReadUInt16());
        }

        secondaryCodes = RecordBase.ReadUShortList(reader);
        int pairCount = reader.ReadUInt16();
        for (int i = 0; i < pairCount; i++)
        {
            ushort first = reader.ReadUInt16();
            ushort second = reader.ReadUInt16();
            // Each pair is two consecutive ushorts, with the first read going into the first
            // constructor argument.
            pairs.Add(new VersionInfo(first, second));
        }

        RangeTrackerBase.ValidateItems(pairs, GetTailCount());
    }
}
