/*
 * Reads and writes arrays of value types in a file-backed store, converting each element to and
 * from its unmanaged byte form. WriteStructs and ReadStructs give StreamAccessor.Execute the
 * AccessStore method, the offset, the buffer's items, an access mode and the element transfer
 * routine. AccessStore checks that the byte range fits the store, then passes a TransferState
 * callback to the store's WithFileStream. ReadElements and WriteElements each reuse one unmanaged
 * scratch block of a single element's size for the whole array.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

internal sealed class StructArrayStream<T> : StructArrayStreamBase<T> where T : struct
{
    public StructArrayStream(FileBackedStore store)
        : base(store)
    {
    }

    public override void WriteStructs(int offset, BufferHolder<T> buffer)
    {
        StreamAccessor.Execute<int, T[], FileAccess, StructArrayStream<T>.StructTransferDelegate>(this.AccessStore, offset, buffer.GetItems(), FileAccess.Write, WriteElements);
    }

    public override void ReadStructs(int offset, BufferHolder<T> buffer)
    {
        StreamAccessor.Execute<int, T[], FileAccess, StructArrayStream<T>.StructTransferDelegate>(this.AccessStore, offset, buffer.GetItems(), FileAccess.Read, ReadElements);
    }

    public override void SetStreamLength(long length)
    {
        // The length change is routed through ExecuteOnFile, which calls ApplyLength with the
        // length.
        StreamAccessor.ExecuteOnFile<long>(this.ApplyLength, length);
    }

    private static void ReadElements(T[] items, Stream stream)
    {
        // Every element occupies exactly this many bytes in the stream, with no padding between
        // elements.
        int size = ElementSize<T>.ElementSize2;
        byte[] buffer = new byte[size];
        IntPtr pointer = Marshal.AllocHGlobal(size);
        try
        {
            for (int i = 0; i < items.Length; i++)
            {
                int read = stream.Read(buffer, 0, size);
                // A short read ends the loop, even one that a later Read could complete. Remaining
                // items keep their previous values and no error is raised.
                if (read < size)
                {
                    break;
                }

                // The bytes are staged in unmanaged memory because PtrToStructure reads from a
                // pointer, not from a managed array.
                Marshal.Copy(buffer, 0, pointer, size);
                items[i] = (T)Marshal.PtrToStructure(pointer, IValueAccessor<T>.StructType);
            }
        }
        finally
        {
            // Freed in finally so that a marshaling exception does not leak the block.
            Marshal.FreeHGlobal(pointer);
        }
    }

    private static void WriteElements(T[] items, Stream stream)
    {
        int size = ElementSize<T>.ElementSize2;
        IntPtr pointer;
        byte[] buffer = new byte[size];
        pointer = Marshal.AllocHGlobal(size);
        try
        {
            for (int i = 0; i < items.Length; i++)
            {
                T item = items[i];
                // fDeleteOld is false because the block holds no live structure yet.
                // DestroyStructure after the copy frees anything the marshaler allocated for
                // fields, so the block can be reused for the next item.
                Marshal.StructureToPtr(item, pointer, false);
                Marshal.Copy(pointer, buffer, 0, size);
                Marshal.DestroyStructure(pointer, IValueAccessor<T>.StructType);
                stream.Write(buffer, 0, size);
            }
        }
        finally
        {
            Marshal.FreeHGlobal(pointer);
        }
    }

    private void AccessStore(FileBackedStore store, int offset, T[] items, FileAccess access, StructArrayStream<T>.StructTransferDelegate transfer)
    {
        StructArrayStream<T>.TransferState state = new StructArrayStream<T>.TransferState();
        state.items = items;
        state.transfer = transfer;
        // The range is checked in bytes before any I/O. For example, offset 100 with ten 8-byte
        // elements needs 180 bytes, so a store of length 179 throws and nothing is read or
        // written.
        if (offset + state.items.Length * ElementSize<T>.ElementSize2 > store.GetLength())
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109688357), StringTable.DecodeString(2109688400));
        }

        // TransferState carries the items and the transfer method into the single-argument
        // callback that WithFileStream takes.
        store.WithFileStream(offset, access, state.Transfer);
    }

    private void ApplyLength(FileStreamBase file, long length)
    {
        file.SetLength(length);
    }

    private sealed class TransferState
    {
        public T[] items;

        public StructArrayStream<T>.StructTransferDelegate transfer;

        public TransferState()
        {
        }

        public void Transfer(Stream stream)
        {
            this.transfer.Invoke(this.items, stream);
        }
    }

    private delegate void StructTransferDelegate(T[] items, Stream stream);
}
