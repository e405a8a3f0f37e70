/*
 * Reads and writes fixed-size chunks of struct values in a memory-mapped file, with chunk b
 * starting at byte chunkSize*b. Every call runs through the dispatcher, which gives AccessView the
 * file accessor. AccessView checks bounds, maps a view accessor for the chunk and passes it to the
 * read or write routine. After the first ArgumentException on that path, the instance switches to
 * view streams: it copies the chunk through a native buffer and marshals each element one by one.
 * SeekTo forwards a position to the file accessor through the same dispatcher.
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;

internal sealed partial class MappedArrayAccessor<T0> : ValueProviderBase<T0> where T0 : struct
{
    /// <summary>
    /// Byte length of one chunk, used as both the offset multiplier and the size of every view.
    /// </summary>
    private readonly long chunkSize;
    /// <summary>
    /// Once set, AccessView goes straight to the stream path without trying a view accessor again.
    /// </summary>
    private bool useStreamFallback;

    public MappedArrayAccessor(MappedFileAccessor a, long b)
        : base(a)
    {
        this.chunkSize = b;
        this.useStreamFallback = false;
        this.SetDispatcher(new Dispatcher<MappedFileAccessor>(a));
    }

    private Dispatcher<MappedFileAccessor> GetDispatcher()
    {
        return this.dispatcher;
    }

    private void SetDispatcher(Dispatcher<MappedFileAccessor> a)
    {
        this.dispatcher = a;
    }

    public override void WriteSegment(int a, ChunkBuffer<T0> b)
    {
        // The routine is passed in both its accessor form and its stream form, so AccessView can
        // choose between them at run time.
        this.GetDispatcher().Invoke<int, T0[], MemoryMappedFileAccess, AccessorAction, StreamAction>(
            new ChunkAccessFunc<MappedFileAccessor, int, T0[], MemoryMappedFileAccess, AccessorAction, StreamAction>(this.AccessView),
            a,
            b.Items,
            MemoryMappedFileAccess.Write,
            new AccessorAction(MappedArrayAccessor<T0>.WriteArray),
            new StreamAction(MappedArrayAccessor<T0>.WriteArray));
    }

    public override void ReadSegment(int a, ChunkBuffer<T0> b)
    {
        this.GetDispatcher().Invoke<int, T0[], MemoryMappedFileAccess, AccessorAction, StreamAction>(
            new ChunkAccessFunc<MappedFileAccessor, int, T0[], MemoryMappedFileAccess, AccessorAction, StreamAction>(this.AccessView),
            a,
            b.Items,
            MemoryMappedFileAccess.Read,
            new AccessorAction(MappedArrayAccessor<T0>.ReadArray),
            new StreamAction(MappedArrayAccessor<T0>.ReadArray));
    }

    public override void SeekTo(long a)
    {
        this.GetDispatcher().Execute<long>(new PairCallback<MappedFileAccessor, long>(this.Seek), a);
    }

    private static void ReadArray(T0[] a, MemoryMappedViewAccessor b)
    {
        b.ReadArray<T0>(0L, a, 0, a.Length);
    }

    private static void WriteArray(T0[] a, MemoryMappedViewAccessor b)
    {
        b.WriteArray<T0>(0L, a, 0, a.Length);
    }

    private static void ReadArray(T0[] a, MemoryMappedViewStream b)
    {
        // Copies the chunk into a native buffer sized for the array, then marshals element i from
        // byte offset i*size; with 8-byte elements, element 3 comes from offset 24.
        int num1 = ElementSizeCache<T0>.ElementSize;
        using (NativeBufferStream memoryStream = new NativeBufferStream())
        {
            memoryStream.SetLength((long)(a.Length * num1));
            b.CopyTo((Stream)memoryStream, (int)memoryStream.Length);
            for (int index = 0; index < a.Length; ++index)
                a[index] = (T0)Marshal.PtrToStructure(SegmentAccessor<T0>.OffsetPointer(index * num1, memoryStream.GetPointer()), SegmentAccessor<T0>.elementType);
        }
    }

    private static void WriteArray(T0[] a, MemoryMappedViewStream b)
    {
        int num = ElementSizeCache<T0>.ElementSize;
        using (NativeBufferStream memoryStream = new NativeBufferStream())
        {
            memoryStream.SetLength((long)(a.Length * num));
            // Each element is marshalled into the native buffer at i*size before the whole buffer
            // is copied into the view stream in one call.
            for (int index = 0; index < a.Length; ++index)
                Marshal.StructureToPtr<T0>(a[index], SegmentAccessor<T0>.OffsetPointer(index * num, memoryStream.GetPointer()), false);
            memoryStream.CopyTo((Stream)b, (int)memoryStream.Length);
        }
    }

    private void AccessView(MappedFileAccessor a, int b, T0[] c, MemoryMappedFileAccess g, AccessorAction i, StreamAction j)
    {
        // Rejects a chunk whose start plus array bytes goes past the file length; with chunkSize
        // 4096, chunk 2 and 100 eight-byte elements, 8192 + 800 = 8992 must not exceed it.
        if (this.chunkSize * b + (long)c.Length * ElementSizeCache<T0>.ElementSize > a.GetLength())
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923755897), ResourceStrings2.GetString(-923755892));
        if (this.useStreamFallback)
        {
            this.AccessStream(a, b, c, g, j);
            return;
        }
        try
        {
            // The view always spans a full chunkSize bytes even when the array needs fewer; it is
            // disposed as soon as the routine returns.
            using (MemoryMappedViewAccessor viewAccessor = a.GetMappedFile().CreateViewAccessor(this.chunkSize * b, this.chunkSize, g))
                i(c, viewAccessor);
        }
        catch (ArgumentException)
        {
            // The catch covers both creating the view and running the routine, so a failure in
            // either one switches this instance to streams and retries the same chunk.
            this.useStreamFallback = true;
            this.AccessStream(a, b, c, g, j);
        }
    }

    private void AccessStream(MappedFileAccessor a, int b, T0[] c, MemoryMappedFileAccess g, StreamAction i)
    {
        using (MemoryMappedViewStream viewStream = a.GetMappedFile().CreateViewStream(this.chunkSize * b, this.chunkSize, g))
            i(c, viewStream);
    }

    private void Seek(MappedFileAccessor a, long b)
    {
        a.SetPosition(b);
    }

    private delegate void AccessorAction(T0[] p0, MemoryMappedViewAccessor p1);

    private delegate void StreamAction(T0[] p0, MemoryMappedViewStream p1);
}
