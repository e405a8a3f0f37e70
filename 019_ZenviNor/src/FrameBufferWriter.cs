/*
 * Writes one frame's data into every buffer in a set, at the element index each buffer's accessor
 * maps from a shared frame counter. NextFrame advances that counter, so a frame's writes must come
 * before the call that moves on. Integer values are packed four bytes each and then go through the
 * same path as raw bytes. Buffers whose components are not four bytes wide are first gathered into
 * a scratch array, which the constructor sizes once for the largest buffer.
 */
using System;

/// <summary>
/// Writes frame data into a set of buffers.
/// </summary>
internal sealed class FrameBufferWriter
{
    private byte[] _scratch;
    private BufferInfo[] _buffers;
    private int _frameIndex;
    private byte[] _intBytes;

    /// <summary>
    /// The scratch array must hold the largest ComponentSize × ComponentCount; buffers of 2×3 and
    /// 4×4 give 16 bytes.
    /// </summary>
    public FrameBufferWriter(BufferInfo[] buffers)
    {
        _buffers = buffers;
        int maxSize = 0;
        for (int i = 0; i < _buffers.Length; i++)
        {
            BufferInfo buffer = _buffers[i];
            maxSize = Math.Max(maxSize, buffer.ComponentSize * buffer.ComponentCount);
        }
        _scratch = new byte[maxSize];
    }

    public void NextFrame()
    {
        _frameIndex++;
    }

    public void WritePrimaryPlane(byte[] data)
    {
        // Writes only to the first buffer, without the count check, and passes Offset as given
        // rather than multiplied by 4.
        BufferInfo first = _buffers[0];
        DataAccessor accessor = first.Accessor;
        accessor.WriteElement(accessor.MapIndex(_frameIndex), data, first.Offset);
    }

    public void WriteFrameInts(int[] values)
    {
        // The cached array is reused only when its length exactly matches; a different value count
        // allocates a new one.
        byte[] bytes = _intBytes == null || _intBytes.Length != values.Length * 4 ? new byte[values.Length * 4] : _intBytes;
        _intBytes = bytes;

        int position = 0;
        for (int i = 0; i < values.Length; i++)
        {
            ByteConverter2.WriteUInt32(bytes, position, (uint)values[i]);
            position += 4;
        }

        WriteFrameBytes(bytes);
    }

    public void WriteFrameBytes(byte[] data)
    {
        for (int i = 0; i < _buffers.Length; i++)
        {
            BufferInfo buffer = _buffers[i];
            DataAccessor accessor = buffer.Accessor;
            byte[] source = data;
            // Offset counts 4-byte values, not bytes.
            int offset = buffer.Offset * 4;

            // Non-4-byte components are gathered into scratch first. Rows advance by one 4-byte
            // source value.
            if (buffer.ComponentSize != 4)
            {
                // With ComponentSize 2, ComponentCount 3 and Offset 1, bytes 4–5, 8–9 and 12–13 of
                // the source fill scratch bytes 0–5.
                int target = 0;
                for (int row = 0; row < buffer.ComponentCount; row++)
                {
                    Array.Copy(source, offset + row * 4, _scratch, target, buffer.ComponentSize);
                    target += buffer.ComponentSize;
                }
                source = _scratch;
                offset = 0;
            }

            int index = accessor.MapIndex(_frameIndex);
            // Returning here also skips every later buffer for this frame, not just the current
            // one.
            if (index >= accessor.GetCount())
                return;

            accessor.WriteElement(index, source, offset);
        }
    }
}
