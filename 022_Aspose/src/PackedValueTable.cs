using System;
using System.Collections.Generic;

/// <summary>
/// Таблица упакованных значений для диапазона индексов.
/// </summary>
internal sealed class PackedValueTable : RecordBase
{
    /// <summary>
    /// Первый индекс диапазона.
    /// </summary>
    private int minIndex;
    /// <summary>
    /// Последний индекс диапазона.
    /// </summary>
    private int maxIndex;
    /// <summary>
    /// Список значений для индексов диапазона.
    /// </summary>
    private List<sbyte> values = new List<sbyte>();
    /// <summary>
    /// Количество битов на одно значение.
    /// </summary>
    private int bitsPerValue;

    internal PackedValueTable(long offset)
        : base(offset)
    {
    }

    /// <summary>
    /// Возвращает первый индекс диапазона.
    /// </summary>
    /// <returns>Первый индекс диапазона.</returns>
    public int GetMinIndex()
    {
        return minIndex;
    }

    /// <summary>
    /// Возвращает последний индекс диапазона.
    /// </summary>
    /// <returns>Последний индекс диапазона.</returns>
    public int GetMaxIndex()
    {
        return maxIndex;
    }

    /// <summary>
    /// Возвращает значение для переданного индекса.
    /// </summary>
    /// <param name="index">Индекс значения.</param>
    /// <returns>Значение или 0, если индекс вне диапазона.</returns>
    public sbyte GetValue(int index)
    {
        // An index outside the range, or an unread table, gives 0.
        if (index < minIndex || index > maxIndex)
            return 0;
        if (values.Count == 0)
            return 0;
        return values[index - this.GetMinIndex()];
    }

    internal override void ReadData(BigEndianReader2 reader)
    {
        reader.SetPosition(this.acnf);
        minIndex = reader.ReadUInt16Raw();
        maxIndex = reader.ReadUInt16Raw();
        // The range is inclusive, so equal bounds mean one value.
        if (maxIndex < minIndex)
            throw new DecodeException(string.Format(
                StringTable.DecodeString(2109591007), minIndex, maxIndex));
        int bits = reader.ReadUInt16Raw();
        if (bits < 1 || bits > 3)
            throw new DecodeException(string.Format(
                StringTable.DecodeString(2109590788), bits));
        bitsPerValue = bits;
        // Each field is 2^bits wide: bits 1, 2 and 3 give fields of 2, 4 and 8 bits, so a 16-bit
        // word holds 8, 4 or 2 values.
        int fieldWidth = (int) Math.Pow(2.0, bits);
        while (values.Count < (maxIndex - minIndex + 1))
        {
            int remaining = (maxIndex - minIndex + 1) - values.Count;
            var word = reader.ReadUInt16Raw();
            const int wordBits = 16;
            int perWord = wordBits / fieldWidth;
            int i, j;
            // A full word is unpacked only while more values remain beyond it; the final word
            // yields only the values that remain, and its extra fields are ignored.
            if ((maxIndex - minIndex + 1) > values.Count + perWord)
                for (i = 0; i < perWord; i++)
                {
                    int shiftBits = i * fieldWidth;
                    this.values.Add(RasterHelpers.ReadBitField(word, shiftBits, fieldWidth));
                }
            else
                for (j = 0; j < remaining; j++)
                {
                    int shiftBits = j * fieldWidth;
                    this.values.Add(RasterHelpers.ReadBitField(word, shiftBits, fieldWidth));
                }
        }
    }
}
