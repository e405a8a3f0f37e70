/*
 * Copies arrays of a struct type between memory and a memory-mapped file split into fixed-size
 * blocks. ReadElements and WriteElements each pass RunLocked a block index, the caller's array, an
 * access flag and a copy routine. MapAndRun checks the bounds, maps the block at index times
 * blockSize, runs the routine on the mapped address, and unmaps the view in a finally block.
 * ApplyOffset resizes the backing file through the same RunLocked helper.
 */
using System;
using System.Runtime.InteropServices;
using Aspose.PSD.FileFormats.Core.Helpers;

///<Summary>Provides instance of the decoded data source backed by a file.</Summary>
internal sealed class NativeArrayAccessor<T0> : BlockMappedSource<T0>
    where T0 : struct
{
    private readonly long blockSize;

    public NativeArrayAccessor(MappedFileStream stream, long blockSize, long length)
        : base(stream, length)
    {
        this.blockSize = blockSize;
    }

    public override void ReadElements(int index, BufferHolder<T0> buffer)
    {
        SourceBuffer.RunLocked<int, T0[], FileAccessFlags, NativeArrayAccessor<T0>.NativeElementAction>(MapAndRun, index, buffer.GetItems(), FileAccessFlags.Write, CopyToPointer);
    }

    public override void WriteElements(int index, BufferHolder<T0> buffer)
    {
        SourceBuffer.RunLocked<int, T0[], FileAccessFlags, NativeArrayAccessor<T0>.NativeElementAction>(MapAndRun, index, buffer.GetItems(), FileAccessFlags.Read, CopyFromPointer);
    }

    public override void ApplyOffset(long length)
    {
        SourceBuffer.RunLocked<long>(Resize, length);
    }

    private static void CopyFromPointer(T0[] elements, nint pointer)
    {
        long offset = 0L;
        // Elements sit back to back with a stride of ElementSize2; with an element size of 8,
        // element 3 starts at offset 24.
        int elementSize = ElementSize<T0>.ElementSize2;
        for (int i = 0; i < elements.Length; i++)
        {
            nint address = IValueAccessor<T0>.OffsetPointer(offset, pointer);
            // PtrToStructure returns a boxed value, which the cast unboxes into the array slot.
            elements[i] = (T0)Marshal.PtrToStructure(address, IValueAccessor<T0>.ElementType);
            offset += elementSize;
        }
    }

    private static void CopyToPointer(T0[] elements, nint pointer)
    {
        long offset = 0L;
        nint address;
        int elementSize = ElementSize<T0>.ElementSize2;
        foreach (T0 element in elements)
        {
            address = IValueAccessor<T0>.OffsetPointer(offset, pointer);
            // Passing false means StructureToPtr frees nothing already at the address.
            // DestroyStructure then releases any substructures the marshaler allocated for this
            // copy.
            Marshal.StructureToPtr(element, address, false);
            Marshal.DestroyStructure(address, IValueAccessor<T0>.ElementType);
            offset += elementSize;
        }
    }

    /// <summary>
    /// The check rejects a copy whose end, measured from index times blockSize, passes the stream
    /// capacity. For example, blockSize 4096, index 2 and 100 four-byte elements end at 8592.
    /// </summary>
    private void MapAndRun(MappedFileStream stream, int index, T0[] elements, FileAccessFlags access, NativeArrayAccessor<T0>.NativeElementAction action)
    {
        // The bound uses the same offset as the map, index times blockSize.
        if (blockSize * index + elements.Length * ElementSize<T0>.ElementSize2 > stream.GetCapacity())
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109689802), StringTable.DecodeString(2109688400));
        }

        nint data;
        // A whole block is mapped no matter how many elements are copied. view is what gets
        // unmapped, and data is the address passed to the copy routine.
        nint view = MapBlock(stream, blockSize * index, blockSize, access, out data);
        try
        {
            action(elements, data);
        }
        finally
        {
            // Unmapping in finally releases the view even when the copy routine throws.
            KernelInterop.UnmapViewOfFile(view);
        }
    }

    private void Resize(FileStreamBase stream, long length)
    {
        stream.ResizeBacking(length);
    }

    /// <summary>
    /// Signature shared by both copy routines: the element array and the mapped address where
    /// copying starts.
    /// </summary>
    private delegate void NativeElementAction(T0[] elements, nint pointer);
}
