/*
 * Builds the object list from a bit stream. After a header check, each index entry is visited in
 * ascending order of its fourth value and the record header at that position is read. A matching
 * record becomes an ObjectEntry in Output. Subclasses change how the header is read through the
 * protected virtual methods.
 */
using System;
using System.Collections.Generic;

internal class RecordBuilder3 : BitStreamReader
{
    protected IndexedEntityList Entries;

    protected AcDbObjectList Output;

    protected DwgObjectList ErrorResolver;

    public RecordBuilder3(BitBuffer bdsStuff, AcDbObjectList fontList, DwgObjectList dimStyles, IndexedEntityList secNumUsageList, DimensionData buffer)
        : base(0L, bdsStuff, buffer)
    {
        Entries = secNumUsageList;
        ErrorResolver = dimStyles;
        Output = fontList;
    }

    public override void ReadBody()
    {
        long num = 0L;
        // ReadBody throws unless the first count read equals 3530.
        if (ReadCount() != 3530)
        {
            throw new Exception(ResourceStrings2.GetString(-923302222));
        }

        List<LongFieldGroup> list = new List<LongFieldGroup>(Entries);
        // Sorting a copy leaves Entries untouched and numbers the added records in stream order.
        list.Sort((LongFieldGroup a, LongFieldGroup b) => a.GetFourthValue().CompareTo(b.GetFourthValue()));
        foreach (LongFieldGroup classIArray in list)
        {
            // Any exception skips only this entry; later entries are still read.
            try
            {
                long num2 = classIArray.GetFourthValue() * 8L;
                SetPosition(num2);
                int classAType5VArray = ReadIntValue();
                if (classAType5VArray <= 0)
                {
                    continue;
                }

                long classAType6VArray = GetPosition() - num2;
                long nextAvailableClassNum = GetBaseOffset();
                // Example: a fourth value of 10 gives start 80; a size of 20 after a 32-unit
                // header gives an end of 32 + 160 + 16 = 208.
                long num4 = GetPosition() - num2 + classAType5VArray * 8 + 16;
                int maxAltNum = ReadShortCode();
                string stuff = string.Empty;
                if (maxAltNum >= 500)
                {
                    var tmp = maxAltNum;
                    maxAltNum = (int)ErrorResolver.GetObjectTypeByHandle(maxAltNum);
                    // Codes of 500 and up are mapped through ErrorResolver; the mapped types 499
                    // and 498 keep the class name looked up by the raw code.
                    if (maxAltNum == 499 || maxAltNum == 498)
                    {
                        stuff = ErrorResolver.GetClassName(tmp);
                    }
                }

                int num5 = __nb4a0eccff9ececfa90f2f00f();
                long num6 = ComputeOffset(num4, nextAvailableClassNum, num5, classAType6VArray);
                long num7 = ReadObjectRef().cufc();
                // Records whose handle differs from the entry's third value, or whose type is 0,
                // are skipped; num counts only the records that are added.
                if (num7 != classIArray.GetThirdValue() || maxAltNum == 0)
                {
                    continue;
                }

                BitBuffer bdsStuff = new BitBuffer(GetStream(), num2, num4);
                long idValue7VArray = GetPosition() - num2;
                ObjectEntry wellSpot = new ObjectEntry(maxAltNum, bdsStuff, idValue7VArray, num7, num6, num++);
                wellSpot.SetName(stuff);
                Output.Add(wellSpot);
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// The default result is the header length plus the count; the first two arguments are not used
    /// here.
    /// </summary>
    protected virtual long ComputeOffset(long dimStyleTextWidthValue, long count, int tableKeyLength, long classBType6VArray)
    {
        long subAMethod = classBType6VArray;
        subAMethod += tableKeyLength;
        return subAMethod;
    }

    /// <summary>
    /// Narrowing to short keeps the code in the range -32768 to 32767.
    /// </summary>
    protected virtual int ReadShortCode()
    {
        return (short)ReadShort();
    }

    protected virtual long GetBaseOffset()
    {
        return 0L;
    }

    protected virtual int __nb4a0eccff9ececfa90f2f00f()
    {
        return ReadCount();
    }
}
