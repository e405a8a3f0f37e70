/*
 * Stores a CodeTable as bytes under dictionary key 14. Serialize writes the codes as an Int32
 * array followed by the extra bytes, Deserialize reads them back, and the dictionary helpers wrap
 * both.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Internal class.
/// </summary>
internal abstract class TableSerializer
{
    protected TableSerializer()
    {
    }

    public static void StoreInDictionary(IDictionary<int, byte[]> tableData, CodeTable table)
    {
        // Overwrites any existing value under key 14.
        tableData[14] = Serialize(table);
    }

    public static CodeTable ReadFromDictionary(IDictionary<int, byte[]> tableData)
    {
        // A missing key gives null data, so the method returns null rather than throwing.
        byte[] data = ArrayHelper.GetValueOrDefault(tableData, 14);

        if (data != null)
            return Deserialize(data);

        return null;
    }

    public static byte[] Serialize(CodeTable table)
    {
        if (table == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077849292));

        MemoryStream dataBuffer = new MemoryStream();

        ArrayHelper.WriteInt32Array(table.GetCodes(), dataBuffer);
        ArrayHelper.WriteByteArray(table.GetExtraBytes(), dataBuffer);

        return dataBuffer.ToArray();
    }

    public static CodeTable Deserialize(byte[] data)
    {
        if (data == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077849311));

        MemoryStream dataBuffer = new MemoryStream(data, false);

        int bytesCount = ArrayHelper.ReadInt32(dataBuffer);

        // The count must be even and at least 2, and half of it is passed as the number of Int32
        // values. For example, 6 reads 3 codes, while 0, 1 or 5 throw.
        if (bytesCount < 2 || (bytesCount & 1) != 0)
            throw new CodecException2((short)50);

        int[] codes = ArrayHelper.ReadInt32Array(bytesCount / 2, dataBuffer);
        byte[] extraBytes = ArrayHelper.ReadByteArray(dataBuffer);

        StreamHelper.CloseStream(dataBuffer);

        return new CodeTable(codes, extraBytes);
    }
}
