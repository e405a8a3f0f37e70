/*
 * Expands packed bits from the base stream into one byte per bit, 255 for set and 0 for clear, low
 * bit first. ReadByte empties a queue that is filled from one source byte at a time, and drops the
 * padding bits at the end of each line.
 */
using System.Collections.Generic;

internal sealed class BitInputStream : BaseTokenReader
{
    private readonly int m_trailBits;
    private readonly int m_lineSize;
    private int _bitsCounter;
    private readonly Queue<int> _bits = new Queue<int>(8);

    public BitInputStream(System.IO.Stream stream, int bitsPerLine)
        : base(stream)
    {
        m_lineSize = (bitsPerLine + 7) / 8;
        // Padding exists only when bitsPerLine is not a multiple of 8. For example, 10 bits give a
        // 2-byte line with 6 trailing bits, so every second source byte yields only 2 values.
        if (m_lineSize - bitsPerLine / 8 == 1)
        {
            m_trailBits = m_lineSize * 8 - bitsPerLine;
        }
    }

    public BitInputStream(ByteText text, int bitsPerLine)
        : this((System.IO.Stream)new PositionOffsetStream(text), bitsPerLine)
    {
    }

    private static readonly int[] m_bitMaskX = new[] { 1, 2, 4, 8, 16, 32, 64, 128 };

    public override int Read(byte[] buffer, int offset, int count)
    {
        throw new System.NotSupportedException();
    }

    /// <summary>
    /// <inheritdoc/>
    /// </summary>
    /// <returns>
    /// Byte
    /// </returns>
    public override int ReadByte()
    {
        Queue<int> _queue = _bits;
        if (_queue.Count != 0)
        {
            return _queue.Dequeue();
        }

        int value = base.ReadByte();
        if (value == -1)
        {
            return value;
        }

        {
            int size = (++_bitsCounter % m_lineSize) == 0 ? 8 - m_trailBits : 8;
            for (int i = 0; i < size; i++)
            {
                _queue.Enqueue(((value & m_bitMaskX[i]) == 0) ? 0 : 255);
            }
        }

        return _queue.Dequeue();
    }
}
