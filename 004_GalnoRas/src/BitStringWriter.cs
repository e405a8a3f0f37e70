using System;
using System.Diagnostics.CodeAnalysis;

[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Must not be thrown to the upper level.")]
internal sealed class BitStringWriter
{
    /// <summary>
    /// Bits are packed most significant first: currentBit walks from 0x80 down to 1 within the byte
    /// at offset.
    /// </summary>
    private int currentBit = 0x0;
    private int offset; // offset для next инкремента. Ставим ofset на след байт
    private int currentByte;
    private readonly byte[] buffer;

    public BitStringWriter(byte[] data)
    {
        buffer = data;
        Reset();
    }

    /// <summary>
    /// Сохранить строку состочащую из нуля и еденицы в байтовый массив as it is
    /// </summary>
    /// <param name="bitString">Must contain only '0' or '1'!</param>
    public void WriteBitString(string bitString)
    {
        // '1' accumulates and then shifts, while '0' only shifts. For example, "101" leaves 0xA0
        // pending, which is written on flush.
        foreach (char symbol in bitString)
            if (symbol == '0')
                ShiftBit();
            else if (symbol == '1')
            {
                AccumulateBit();
                ShiftBit();
            }
            else
                throw new ArgumentOutOfRangeException("bitString contains symbols other than 0 or 1.");
    }

    /// <summary>
    /// Set bit = 1 for current byte
    /// </summary>
    public void AccumulateBit()
    {
        // Adds instead of ORing, so each bit position must be accumulated at most once.
        currentByte += (byte)currentBit;
    }

    /// <summary>
    /// Set bit = 0 for current byte
    /// </summary>
    public void ShiftBit()
    {
        // если сдвиг байта вышел за границы проставить ofs и обновить cur
        if (IsLastBit())
        {
            WriteCurrentByte();
            int index = GetByteIndex();
            MoveToByte(index + 1);
        }
        else
            currentBit = currentBit >> 1;
    }

    /// <summary>
    /// Сохранить все что еще не сохранено
    /// </summary>
    public void FlushIfPartial()
    {
        // Writes only when some bits are pending and offset lies inside buffer. Zero bits still
        // overwrite the whole target byte.
        if (currentBit != 0x80 && offset < buffer.Length)
            WriteCurrentByte();
    }
    /// <summary>
    /// Сброс: set cur = 0x80, set cur byte = 0
    /// </summary>
    private void Reset()
    {
        currentBit = 0x80;
        currentByte = 0;
    }

    /// <summary>
    /// Перезаписать байт в позиции ofset
    /// </summary>
    private void WriteCurrentByte()
    {
        buffer[GetByteIndex()] = (byte)currentByte;
    }

    /// <summary>
    /// Get indexator in memory array[offset] where current bits were written
    /// </summary>
    public int GetByteIndex()
    {
        return offset;
    }

    /// <summary>
    /// Save current bits to memory and set new position for writing bits
    /// </summary>
    public void MoveToByte(int position)
    {
        // Pending bits are stored at the old offset before the new position starts with a fresh
        // byte.
        FlushIfPartial();
        Reset();
        offset = position;
    }

    private bool IsLastBit() // если сдвиг байта вышел за границы
    {
        return currentBit == 1;
    }
}
