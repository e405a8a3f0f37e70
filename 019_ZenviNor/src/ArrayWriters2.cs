/*
 * Static helpers that write arrays of records to a BinaryWriter in array order, with no count or
 * length prefix, so a reader has to learn the element count some other way. Pair arrays are
 * written inline, first component then second for each element. Section, element and entry arrays
 * go through one serializer instance, created on each call and reused for every item.
 * WriteCodedValue packs two version fields into one 32-bit integer.
 */
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
using System.IO;

internal static class ArrayWriters2
{
    internal static void WriteSections(CmykColor3[] sections, BinaryWriter objectWriter)
    {
        BoundsWriter2 sectionWriter = new BoundsWriter2();
        for (int i = 0; i < sections.Length; i++)
        {
            sectionWriter.WriteTo(sections[i], objectWriter);
        }
    }

    internal static void WriteCodedValue(EmfPlusHeaderRecord record, BinaryWriter objectWriter)
    {
        // The version is shifted left by 12 bits and OR'd with the graphics version, which fills
        // the low 12 bits; for example, version 1 and graphics version 2 give 0x1002 (4098). A
        // graphics version of 4096 or more would spill into the version bits.
        int memvData = (record.GetVersion() << 12) | (int)record.GetGraphicsVersion();
        objectWriter.Write(memvData);
    }

    internal static void WriteIndexPairs(ShortPoint2[] points, BinaryWriter objectWriter)
    {
        for (int memvI = 0; memvI < points.Length; memvI++)
        {
            objectWriter.Write(points[memvI].GetX());
            objectWriter.Write(points[memvI].GetY());
        }
    }

    internal static void WriteSizePairs(ValuePair2[] pairs, BinaryWriter objectWriter)
    {
        for (int memvI = 0; memvI < pairs.Length; memvI++)
        {
            objectWriter.Write(pairs[memvI].GetFirstValue());
            objectWriter.Write(pairs[memvI].GetSecondValue());
        }
    }

    internal static void WriteOffsetPairs(FloatPair[] pairs, BinaryWriter objectWriter)
    {
        for (int memvI = 0; memvI < pairs.Length; memvI++)
        {
            objectWriter.Write(pairs[memvI].GetHorizontal());
            objectWriter.Write(pairs[memvI].GetVertical());
        }
    }

    internal static void WriteElements(ShortVector4[] elements, BinaryWriter objectWriter)
    {
        UqsSerializer elementWriter = new UqsSerializer();
        for (int i = 0; i < elements.Length; i++)
        {
            elementWriter.WriteTo(elements[i], objectWriter);
        }
    }

    internal static void WriteEntries(FloatRect3[] entries, BinaryWriter objectWriter)
    {
        Vector4Serializer entryWriter = new Vector4Serializer();
        for (int i = 0; i < entries.Length; i++)
        {
            entryWriter.WriteTo(entries[i], objectWriter);
        }
    }
}
