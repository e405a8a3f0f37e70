/// <summary>
/// Writes and reads one marshalable struct at a given stream position through two reused buffers: a
/// managed byte array and an unmanaged block that the finalizer frees. Writing marshals the value
/// into the unmanaged block, copies structSize bytes out, releases the structure's owned memory
/// with DestroyStructure, then seeks and writes. Reading seeks and needs a single Read to return
/// all structSize bytes, otherwise it returns defaultValue; a full read is copied back and
/// unmarshaled. The lock on buffer stops calls from using the buffers at the same time. A stream
/// that implements ISyncObject is also locked on its SyncRoot, so seeking and I/O stay together.
/// </summary>
internal sealed class StructStreamCache<TStruct>
{
    private readonly int structSize;

    private readonly byte[] buffer;

    private readonly System.IntPtr nativeBuffer;

    private readonly System.Type structType;

    private readonly TStruct defaultValue;

    ~StructStreamCache()
    {
        System.Runtime.InteropServices.Marshal.FreeHGlobal(nativeBuffer);
    }

    public int GetStructSize()
    {
        return structSize;
    }

    public void WriteStruct(TStruct value, System.IO.Stream stream, long position)
    {
        lock (buffer)
        {
            System.Runtime.InteropServices.Marshal.StructureToPtr(value, nativeBuffer, false);
            System.Runtime.InteropServices.Marshal.Copy(nativeBuffer, buffer, 0, structSize);
            System.Runtime.InteropServices.Marshal.DestroyStructure(nativeBuffer, structType);
            var syncObject = stream as ISyncObject;
            if (syncObject != null)
            {
                lock (syncObject.SyncRoot)
                {
                    WriteBuffer(stream, position);
                    return;
                }
            }

            WriteBuffer(stream, position);
        }
    }

    public TStruct ReadStruct(System.IO.Stream stream, long position)
    {
        lock (buffer)
        {
            bool complete;
            var syncObject = stream as ISyncObject;
            if (syncObject != null)
            {
                lock (syncObject.SyncRoot)
                {
                    complete = ReadBuffer(stream, position);
                }
            }
            else
            {
                complete = ReadBuffer(stream, position);
            }

            if (!complete)
            {
                return defaultValue;
            }

            System.Runtime.InteropServices.Marshal.Copy(buffer, 0, nativeBuffer, structSize);
            return (TStruct)System.Runtime.InteropServices.Marshal.PtrToStructure(nativeBuffer, structType);
        }
    }

    private void WriteBuffer(System.IO.Stream stream, long position)
    {
        stream.Position = position;
        stream.Write(buffer, 0, structSize);
    }

    private bool ReadBuffer(System.IO.Stream stream, long position)
    {
        stream.Position = position;
        return stream.Read(buffer, 0, structSize) == structSize;
    }
}
