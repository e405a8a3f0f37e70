/*
 * Reads and writes records with a 5-byte header: a type byte, two header bytes and a 16-bit
 * big-endian length. Incoming payloads pass through the read byte transform, then the read stream
 * transform, before reaching the channel. Outgoing data takes the write stream transform first and
 * then the byte transform. Both sides start with one shared pass-through pair. Handshake frames
 * being written are also collected for GetBufferBytes.
 */
using System;
using System.IO;

internal sealed class PacketWriter
{
    private ByteChannel channel;
    private Stream input;
    private Stream output;
    private DualCipherSuite handshakeData;
    private IStreamTransform3 readStreamTransform;
    private IStreamTransform3 writeStreamTransform;
    private IByteTransform readByteTransform;
    private IByteTransform writeByteTransform;
    /// <summary>
    /// Scratch space for both directions. Each user resets its length to 0 after use, so the next
    /// frame starts empty.
    /// </summary>
    private MemoryStream buffer = new MemoryStream();
    internal PacketWriter(ByteChannel channel, Stream input, Stream output) {
        this.channel = channel;
        this.input = input;
        this.output = output;
        this.handshakeData = new DualCipherSuite();
        this.readStreamTransform = new PassThroughStreamFilter();
        this.writeStreamTransform = this.readStreamTransform;
        this.readByteTransform = new ByteRangeCopier();
        this.writeByteTransform = this.readByteTransform;
    }

    /// <summary>
    /// Writes use the new pair at once, while reads keep the old pair until CommitTransforms copies
    /// it over.
    /// </summary>
    internal void StageTransforms(IStreamTransform3 streamTransform, IByteTransform byteTransform) {
        this.writeStreamTransform = streamTransform;
        this.writeByteTransform = byteTransform;
    }

    internal void CommitTransforms() {
        this.readStreamTransform = this.writeStreamTransform;
        this.readByteTransform = this.writeByteTransform;
    }

    public void ProcessStream() {
        FrameType frameType = (FrameType)BigEndianIO.ReadUInt8(this.input);
        // Checks the two header bytes; the 16-bit length that follows sets the payload size.
        BigEndianIO.ValidateHeaderStream(this.input, this.channel);
        int num = BigEndianIO.ReadInt16(this.input);
        byte[] bytes = this.TransformFrame(frameType, this.input, num);
        this.channel.aeoj(frameType, bytes, 0, bytes.Length);
    }

    internal byte[] TransformFrame(FrameType frameType, Stream source, int length)
    {
        byte[] array = new byte[length];
        BigEndianIO.ReadFully(array, source);
        byte[] bytes = this.readByteTransform.Decode(frameType, array, 0, array.Length);
        // The returned stream wraps buffer, so writing into it leaves the decoded output in
        // buffer; if the same buffer comes back, the byte-decoded result is final.
        Stream stream = this.readStreamTransform.Decode(this.buffer);

        // Check if the stream is the MemoryStream itself
        if (object.ReferenceEquals(stream, this.buffer))
        {
            return bytes;
        }

        stream.Write(bytes, 0, bytes.Length);
        stream.Flush();
        byte[] bytes2 = this.buffer.ToArray();
        // SetLength(0) also moves Position back to 0, which WriteFrame relies on when it reads up
        // to Position.
        this.buffer.SetLength(0L);
        return bytes2;
    }

    internal void WriteFrame(FrameType frameType, byte[] data, int offset, int length)
    {
        // Handshake frames are also kept in the handshake data
        if (frameType == FrameType.Handshake)
        {
            this.AppendBytes(data, offset, length);
        }

        // Encode the bytes through the current stream transform
        Stream stream = this.writeStreamTransform.Encode(this.buffer);
        byte[] transformedBytes;

        // Check if the transformed stream is the same as the MemoryStream
        if (object.ReferenceEquals(stream, this.buffer))
        {
            // If the transformed stream is the same as the MemoryStream, use the buffer directly
            transformedBytes = this.writeByteTransform.Encode(frameType, data, offset, length);
        }
        else
        {
            // Otherwise, write the bytes to the stream
            stream.Write(data, offset, length);
            stream.Flush();

            // GetBuffer returns the whole backing array, which can be longer than the data, so
            // Position limits the bytes passed on.
            transformedBytes = this.writeByteTransform.Encode(frameType, this.buffer.GetBuffer(), 0, (int)this.buffer.Position);

            this.buffer.SetLength(0L);
        }

        // Example: 10 transformed bytes give a 15-byte record, with the type at 0, header bytes at
        // 1 and 2, length 10 at 3 and 4, and the payload at 5 to 14.
        byte[] array = new byte[transformedBytes.Length + 5];
        BigEndianIO.SetByteAt((byte)frameType, array, 0);
        BigEndianIO.SetHeaderBytes(array, 1);
        BigEndianIO.SetInt16At(transformedBytes.Length, array, 3);
        Array.Copy(transformedBytes, 0, array, 5, transformedBytes.Length);
        this.output.Write(array, 0, array.Length);
        this.output.Flush();
    }


    internal void AppendBytes(byte[] data, int offset, int length)
    {
        this.handshakeData.WriteBytes(data, offset, length);
    }


    /// <summary>
    /// Reads as many bytes as GetPosition reports from a DualCipherSuite built from handshakeData.
    /// </summary>
    internal byte[] GetBufferBytes()
    {
        return ReadAll(new DualCipherSuite(this.handshakeData));
    }

    internal void CloseStreams()
    {
        // Both closes are attempted even if the first fails. When both fail, only the output
        // stream's exception is rethrown.
        IOException exceptionToThrow = null;

        // Close the input stream
        try
        {
            this.input.Close();
        }
        catch (IOException ex)
        {
            exceptionToThrow = ex;
        }

        // Close the output stream
        try
        {
            this.output.Close();
        }
        catch (IOException ex2)
        {
            exceptionToThrow = ex2;
        }

        if (exceptionToThrow != null)
        {
            throw exceptionToThrow;
        }
    }


    internal void FlushOutput()
    {
        this.output.Flush();
    }

    private static byte[] ReadAll(DualCipherSuite source)
    {
        // The size comes from the source position, so the bytes written so far are read.
        byte[] localBuffer = new byte[source.GetPosition()];
        source.ReadBytes(localBuffer, 0);
        return localBuffer;
    }
}
