/*
 * Reads variable-width codes, least significant bit first, from a stream split into
 * length-prefixed data blocks. The constructor records the stream and its current position and
 * sets up a buffer of 255 bytes plus a prefix of byteSize bytes. ReadBits moves buffered bytes
 * into a bit accumulator until it holds GetCodeBits() bits, calling ReadBlock whenever the buffer
 * runs out. ReadBlock seeks back to the saved position under the stream's SyncRoot lock, reads one
 * length byte and then that many bytes, and saves the new position, so other users of the stream
 * may move it between calls. A zero-length block ends the codes, and ReadBits then returns
 * GetClearCode().
 */
using System;

using ZenviNor;

internal partial class BitReader3 : LzwDecoderBase
{
    protected BitReader3(StreamContainer stream, int dataPos, BitOrder replaceColor, int byteSize)
        : base(dataPos, replaceColor)
    {
        // The null check runs before the lock, which would otherwise be taken on a null reference.
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923700084));
        }

        lock (stream.SyncRoot)
        {
            m_stream = stream;
            m_initialPosition = stream.Position;
        }

        m_start = byteSize;
        // 255 is the largest block length one byte can state; the first byteSize bytes are a
        // prefix ahead of the block data.
        m_bytesBuffer = new byte[255 + m_start];
        // Setting both m_bytesLoaded and m_enumeratorStart to m_start marks the buffer as empty,
        // so the first ReadBits call goes straight to ReadBlock.
        m_bytesLoaded = m_start;

        m_enumeratorStart = m_start;
    }

    protected byte[] GetBuffer()
    {
        return m_bytesBuffer;
    }

    protected void SetBuffer(byte[] bytes)
    {
        m_bytesBuffer = bytes;
    }

    protected StreamContainer GetStream()
    {
        return m_stream;
    }

    protected override LayerEntry4 ReadBits()
    {
        var result = new LayerEntry4 { Enabled = true };

        {
            int nextByte;

            int currentBits = GetClearCode();
            while (m_loadedBitsCount < GetCodeBits())
            {
                if (m_bytesLoaded < m_enumeratorStart)
                {
                    nextByte = m_bytesBuffer[m_bytesLoaded++];

                    // Each new byte goes above the bits already held. With 9-bit codes, bytes A
                    // and B give A | (B & 1) << 8, and 7 bits of B stay for the next code.
                    m_loadedBits = (nextByte << m_loadedBitsCount) | m_loadedBits;

                    m_loadedBitsCount += 8;
                }
                else
                {
                    // We need to load more bytes
                    LayerEntry4 loadBlock = this.ReadBlock();

                    // A failed read returns ReadBlock's result as is: Enabled false and Name set
                    // to the message.
                    if (!loadBlock.Enabled)
                    {
                        return loadBlock;
                    }

                    m_enumeratorStart = loadBlock.Index;

                    // A zero-length block ends the data; the loop stops and the clear code is
                    // returned.
                    if (m_enumeratorStart <= 0)
                    {
                        break;
                    }

                    // The block length becomes an end index past the prefix, and reading restarts
                    // at m_start.
                    m_enumeratorStart += m_start;
                    m_bytesLoaded = m_start;
                }
            }

            // With no block data left, the accumulator is left untouched and the result keeps the
            // clear code.
            if (m_enumeratorStart > 0)
            {
                currentBits = m_loadedBits & GetCodeMask();

                m_loadedBits >>= GetCodeBits();
                m_loadedBitsCount -= GetCodeBits();
            }

            result.Index = currentBits;
        }

        return result;
    }

    /// <summary>
    /// Reads the next length-prefixed data block from the stream.
    /// </summary>
    /// <returns>The block size, or an error message when the block could not be read.</returns>
    protected virtual LayerEntry4 ReadBlock()
    {
        var result = new LayerEntry4 { Enabled = false };

        lock (m_stream.SyncRoot)
        {
            try
            {
                // Seeking to the saved position first keeps reads in sequence even after other
                // users of the stream have moved it.
                m_stream.Position = m_initialPosition;

                // Try to read block size
                if (m_stream.Read(m_bytesBuffer, 0, 1) != 1)
                {
                    result.Name = ResourceStrings2.GetString(-923323079);
                    return result;
                }

                int temp = m_bytesBuffer[0];

                if (m_stream.Read(m_bytesBuffer, 1, temp) == temp)
                {
                    result.Enabled = true;
                    result.Index = temp;
                }
                else
                {
                    result.Name = ResourceStrings2.GetString(-923323079);
                }

            }
            finally
            {
                // In finally, the position is saved even when a read fails or throws.
                m_initialPosition = m_stream.Position;
            }
        }

        return result;
    }
}
