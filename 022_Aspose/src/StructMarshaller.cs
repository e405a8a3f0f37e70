/*
 * Converts values of a structure type to and from a fixed-size byte block at a given stream
 * position, staging them in unmanaged memory at pointer. Write and Read each lock the shared
 * buffer, and also the stream's SyncRoot when it is an rd, so the seek and the transfer happen as
 * one step. The finalizer frees the unmanaged block.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

#pragma warning disable 108

/**
 * Loader of dynamic structure.
 * @param <T0> Structure type.
 */
internal sealed class StructMarshaller<T0>
{
    // size of structure
    int size;

    // input\output buffer that will be transfromed to structure or byte array
    byte[] buffer;

    IntPtr pointer;

    Type structType;

    // structure
    T0 defaultValue;

    ~StructMarshaller()
    {
        Marshal.FreeHGlobal(pointer);
    }

    // gets value
    public int lxp()
    {
        return size;
    }

    // writes structure to stream
    public void Write(T0 value, Stream stream, long position)
    {
        lock (buffer)
        {
            // With false, existing contents at pointer are overwritten without being freed first.
            // DestroyStructure then releases what the marshaled copy allocated, once the bytes
            // have been copied out.
            Marshal.StructureToPtr(value, pointer, false);

            Marshal.Copy(pointer, buffer, 0, size);

            Marshal.DestroyStructure(pointer, structType);

            if (stream is rd)
            {
                lock (((rd)stream).SyncRoot)
                {
                    WriteBuffer(stream, position);
                }
            }
            else
            {
                WriteBuffer(stream, position);
            }
        }
    }

    // reads structure from stream
    public T0 Read(Stream stream, long position)
    {
        lock (buffer)
        {
            bool isRead;
            if (stream is rd)
            {
                lock (((rd)stream).SyncRoot)
                {
                    isRead = ReadBuffer(stream, position);
                }
            }
            else
            {
                isRead = ReadBuffer(stream, position);
            }

            // A short read, for example 10 of 16 bytes, returns the stored default instead of a
            // partial structure.
            if (!isRead)
            {
                return defaultValue;
            }

            Marshal.Copy(buffer, 0, pointer, size);
            return (T0)Marshal.PtrToStructure(pointer, structType);
        }
    }

    void WriteBuffer(Stream stream, long position)
    {
        // Position is set before every transfer, so callers need not seek, but a stream that
        // cannot seek will throw here.
        stream.Position = position;
        stream.Write(buffer, 0, size);
    }

    bool ReadBuffer(Stream stream, long position)
    {
        stream.Position = position;
        return stream.Read(buffer, 0, size) == size;
    }
}

#pragma warning restore 108
