/*
 * Copies arrays of struct T to and from a memory-mapped file. WriteElements and ReadElements pass
 * MarshalRegion and a converter to source.arre. MarshalRegion checks that the elements fit in the
 * file, maps a view with MapRegion, runs the converter on the data pointer, and unmaps the view
 * afterwards. The converters walk the view one TypeSizeCache<T>.Size stride per element. Resize
 * goes through source.arrf with ResizeStorage.
 */
using System;
using System.Runtime.InteropServices;

internal sealed class StructArrayMarshaler<T> : MappedViewBase<T>
    where T : struct
{
    /// <summary>
    /// Set once in the constructor; MarshalRegion uses it both as a multiplier of position and as
    /// the mapped length.
    /// </summary>
    private readonly long _offset;

    public StructArrayMarshaler(MappedFileStream stream, long offset, long length)
        : base(stream, length)
    {
        _offset = offset;
    }

    public override void WriteElements(int position, BufferSegment<T> buffer)
    {
        // Writes use MapProtection.Write and copy array elements into the view.
        source.arre<int, T[], MapProtection, MarshalAction>(
            new Action5<MappedFileStream, int, T[], MapProtection, MarshalAction>(MarshalRegion),
            position,
            buffer.GetItems(),
            MapProtection.Write,
            new MarshalAction(WriteToPointer));
    }

    public override void ReadElements(int position, BufferSegment<T> buffer)
    {
        // Reads use MapProtection.Read and fill the array from the view.
        source.arre<int, T[], MapProtection, MarshalAction>(
            new Action5<MappedFileStream, int, T[], MapProtection, MarshalAction>(MarshalRegion),
            position,
            buffer.GetItems(),
            MapProtection.Read,
            new MarshalAction(ReadFromPointer));
    }

    public override void Resize(long size)
    {
        source.arrf<long>(new PairAction<MappedFileStream, long>(ResizeStorage), size);
    }

    #region Converters

    private static void ReadFromPointer(T[] pixels, IntPtr dataPtr)
    {
        long offset = 0;
        // Elements are read at a fixed stride; with a 4-byte T, element i starts 4 * i bytes in.
        int size = TypeSizeCache<T>.Size;
        for (int i = 0; i < pixels.Length; i++)
        {
            IntPtr position = BlockIndex<T>.bqgz(offset, dataPtr);
            // Each element is unpacked with the type value BlockIndex<T>.bqgy.
            pixels[i] = (T)Marshal.PtrToStructure(position, BlockIndex<T>.bqgy);
            offset += size;
        }
    }

    private static void WriteToPointer(T[] pixels, IntPtr dataPtr)
    {
        long offset = 0;
        int size = TypeSizeCache<T>.Size;
        foreach (T pixel in pixels)
        {
            IntPtr position = BlockIndex<T>.bqgz(offset, dataPtr);
            Marshal.StructureToPtr(pixel, position, false);
            Marshal.DestroyStructure(position, BlockIndex<T>.bqgy);
            offset += size;
        }
    }

    #endregion

    #region Data

    private void MarshalRegion(MappedFileStream stream, int position, T[] pixels, MapProtection protection, MarshalAction action)
    {
        // The elements must end within the file; 10 elements of 8 bytes from position 0 need a
        // size of at least 80.
        if (position + pixels.Length * TypeSizeCache<T>.Size > stream.GetSize())
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522763343), StringTable.GetString(1522763217));
        }

        IntPtr dataPtr;
        IntPtr view = MapRegion(stream, _offset * position, _offset, protection, out dataPtr);
        try
        {
            action(pixels, dataPtr);
        }
        finally
        {
            NativeMethods.UnmapViewOfFile(view);
        }
    }

    private void ResizeStorage(TempFileStorage storage, long size)
    {
        storage.SetSize(size);
    }

    private delegate void MarshalAction(T[] pixels, IntPtr dataPtr);

    #endregion
}
