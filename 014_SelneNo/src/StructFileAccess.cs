/*
 * Reads and writes arrays of a struct type against an image source's storage. Each element is
 * marshalled through an unmanaged buffer of the type's cached size. WriteRange and ReadRange pass
 * Transfer, the start offset, the segment's items, the access mode and a per-element copier to
 * Provider.Execute. Transfer checks the range against the source size, then opens the source's
 * stream at the offset and runs the copier. SeekTo asks the provider to resize the storage to the
 * given length.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

internal sealed class StructFileAccess<T> : ProviderBase<T>
    where T : struct
{
    private delegate void TransferDelegate(T[] values, Stream stream);

    public StructFileAccess(ImageSource4 source):
        base(source)
    {}
    public override void WriteRange( int start ,  BufferSegment<T> value)
    {
        Provider.Execute(new Action5<ImageSource4, int, T[], FileAccess, TransferDelegate>( Transfer), start, value.GetItems() , FileAccess.Write, new TransferDelegate(WriteValues));
    }

    public override void ReadRange( int start ,  BufferSegment<T> value)
    {
        Provider.Execute(new Action5<ImageSource4, int, T[], FileAccess, TransferDelegate>( Transfer), start, value.GetItems() , FileAccess.Read, new TransferDelegate(ReadValues));
    }

    public override void SeekTo(long length)
    {
        Provider.Apply( new PairAction<ImageSource4, long>( Resize), length);
    }

    /// <summary>
    /// Stops at the first short read and leaves the remaining entries unchanged. For example, ten
    /// 8-byte elements with 50 bytes available fill six.
    /// </summary>
    private static void ReadValues(T[] values, Stream stream)
    {
        int size = TypeSizeCache<T>.Size;
        byte [] buf = new byte[size];
        IntPtr ptr = Marshal.AllocHGlobal(size);
        try
        {
            for(int  i = 0; i < values.Length; i++)
            {
                if( stream.Read(buf, 0, size) < size)
                    break;
                Marshal.Copy(buf, 0, ptr, size);
                values[i] = (T)Marshal.PtrToStructure(ptr, typeof(T));
            }
        }
        finally
        {
            // The unmanaged buffer is freed on every exit path.
            Marshal.FreeHGlobal(ptr);
        }
    }

    private static void WriteValues(T[] values, Stream stream)
    {
        int size = TypeSizeCache<T>.Size;
        byte[] buf = new byte[size];

        IntPtr ptr = Marshal.AllocHGlobal(size);
        try
        {
            foreach (T t in values)
            {
                // With fDeleteOld false, the buffer is treated as holding nothing to free before
                // each new element is written into it.
                Marshal.StructureToPtr(t, ptr, false);
                Marshal.Copy(ptr, buf, 0, size);
                // Frees unmanaged memory that StructureToPtr allocated for reference fields,
                // before the buffer is reused for the next element.
                Marshal.DestroyStructure(ptr, typeof(T));
                stream.Write(buf, 0, size);
            }
        }
        finally
        {
            Marshal.FreeHGlobal(ptr);
        }
    }

    private void Transfer(ImageSource4 source, int offset, T[] values,  System.IO.FileAccess access,  TransferDelegate callback)
    {
        // The whole range must fit within the source. For example, offset 100 with ten 8-byte
        // elements needs a size of at least 180.
        if (offset + values.Length * TypeSizeCache<T>.Size > source.GetSize())
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522763244), StringTable.GetString(1522763217));
        source.AccessStream(offset, access, delegate( System.IO.Stream stream)
       {
        callback(values, stream);
       });
    }

    private void Resize(TempFileStorage storage,long length)
    {
        storage.SetSize(length);
    }
}
