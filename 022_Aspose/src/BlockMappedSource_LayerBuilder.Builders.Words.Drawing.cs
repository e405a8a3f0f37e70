/*
 * Base for value accessors over a memory-mapped file that map only the stretch a row needs,
 * starting at a segment-aligned file offset. The shared stream is wrapped in a SynchronizedValue
 * for subclasses.
 */
using Aspose.PSD.FlatArray.Exceptions;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

internal abstract class BlockMappedSource<T0> : IValueAccessor<T0>
{
    protected readonly SynchronizedValue<MappedFileStream> SourceBuffer;
    private readonly long segmentLength;

    protected BlockMappedSource(MappedFileStream source, long segmentLength)
    {
        SourceBuffer = new SynchronizedValue<MappedFileStream>(source);
        this.segmentLength = segmentLength;
    }

    protected IntPtr MapBlock(MappedFileStream source, long currentPosition, long rowLength, FileAccessFlags memProtect, out IntPtr pSegHandle)
    {
        // E.g. segmentLength 65536 and position 70000 map from 65536 for 4464 + rowLength bytes;
        // the view base is returned and pSegHandle points 4464 bytes into it.
        long startPos = (currentPosition / segmentLength) * segmentLength;
        currentPosition %= segmentLength;

        IntPtr pSeg = KernelInterop.MapViewOfFile(source.GetMappedAddress(), memProtect, (uint)(startPos >> 32), (uint)(startPos & 0xffffffffL), new IntPtr(currentPosition + rowLength));

        if (pSeg == IntPtr.Zero)
        {
            int err = Marshal.GetLastWin32Error();
            if (err != 0)
            {
                throw FlatArrayException.anvt(new Win32Exception(err));
            }
        }

        pSegHandle = new IntPtr((long)pSeg + currentPosition);
        return pSeg;
    }
}
