/*
 * Buffers single byte values and hands them to a FileExportJob's item collection as BinaryPayload
 * records. Bytes pile up in a buffer that starts at 80 bytes and grows by 80 whenever it is full.
 * A value of -1 ends a section: it flushes any pending bytes and starts a fresh buffer, or does
 * nothing when no bytes are pending.
 */
using System;
using System.IO;
using System.Threading;

internal sealed class ChunkedByteWriter : ISectionWriter
{
    private const int ChunkSize = 80;
    private const int FlushThreshold = 320;

    private int m_count;
    private FileExportJob m_job;
    private byte[] m_buffer;

    public ChunkedByteWriter()
    {
        Reset();
    }

    public ChunkedByteWriter(FileExportJob job)
    {
        m_job = job;
        Reset();
    }

    private void Reset()
    {
        m_buffer = new byte[ChunkSize];
    }

    public bool IsEmpty()
    {
        return m_count < 1;
    }

    private bool IsFull()
    {
        return m_count == m_buffer.Length;
    }

    /// <summary>
    /// Example: the 81st byte finds the 80-byte buffer full, so the buffer grows to 160 first. From
    /// the 321st pending byte on, each write takes a record from dlqd, passes it back to dlqc, and
    /// returns whether that record is an OffsetTag.
    /// </summary>
    public bool TryWriteSection(int value, Stream stream)
    {
        if (value == -1)
        {
            if (m_count > 0)
            {
                Flush();
                m_buffer = new byte[ChunkSize];
                m_count = 0;
            }
            return true;
        }
        if (IsFull())
        {
            Grow();
        }
        m_buffer[m_count] = (byte)value;
        m_count++;
        if (m_count > FlushThreshold)
        {
            IBinaryRecord record = m_job.GetItems().dlqd();
            m_job.GetItems().dlqc(record);
            return record is OffsetTag;
        }
        return true;
    }

    private void Flush()
    {
        // The payload is sized to m_count, so only the written bytes are copied, not the buffer's
        // spare capacity.
        BinaryPayload payload = new BinaryPayload();
        payload.SetPayload(new byte[m_count]);
        Array.Copy(m_buffer, 0, payload.GetPayload(), 0, payload.GetPayload().Length);
        try
        {
            m_job.GetItems().dlqc(payload);
        }
        catch (ThreadInterruptedException ex)
        {
            throw new SystemException(ResourceStrings2.GetString(-922806781), ex);
        }
    }

    private void Grow()
    {
        byte[] buffer = new byte[m_buffer.Length + ChunkSize];
        Array.Copy(m_buffer, 0, buffer, 0, m_buffer.Length);
        m_buffer = buffer;
    }
}
