/*
 * Each instance builds eight LookupTable objects, each combining three integer arguments with one
 * of eight static UInt32 arrays that all instances share.
 */
using System;

sealed partial class LookupTableSet : CodecBase
{
    /// <summary>
    /// These arrays are static, so every instance's tables use the same data; the constructor pairs
    /// each array by its ordinal name rather than by its declaration order.
    /// </summary>
    static readonly UInt32[] firstValues;
    static readonly UInt32[] thirdValues;
    static readonly UInt32[] secondValues;
    static readonly UInt32[] fourthValues;
    static readonly UInt32[] sixthValues;
    static readonly UInt32[] seventhValues;
    static readonly UInt32[] fifthValues;
    static readonly UInt32[] eighthValues;

    public LookupTableSet()
    {
        bzej = new LookupTable(30, 0xc0, 6, firstValues);
        bzek = new LookupTable(31, 0xc0, 6, secondValues);
        bzel = new LookupTable(30, 1, 6, thirdValues);
        bzem = new LookupTable(4, 0xc0, 6, fourthValues);
        bzen = new LookupTable(4, 0xc0, 6, fifthValues);
        bzeo = new LookupTable(5, 0xc0, 6, sixthValues);
        bzep = new LookupTable(1, 0xc0, 6, seventhValues);
        bzeq = new LookupTable(4, 1, 6, eighthValues);
    }
}
