/*
 * Backs a file stream with a Windows file mapping. The file handle and its mapping are opened
 * lazily by the first accessor request or copy, recreated at the new size on resize, and closed on
 * release. CopyRange copies bytes between two such streams through short-lived views of
 * NativeBitmapInfo.Default.Stride bytes each. Native failures go through ThrowLastError, which
 * turns them into FlatArrayException.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;

using Aspose.PSD.FlatArray.Exceptions;
using Microsoft.Win32.SafeHandles;

internal sealed class MappedFileStream : FileStreamBase
{
    /// <summary>
    /// Null until OpenFileHandle runs; the methods use null to mean nothing has been opened yet.
    /// </summary>
    private SafeFileHandle _fileHandle;
    /// <summary>
    /// Holds the handle returned by CreateFileMapping, which MapViewOfFile takes and CloseHandle
    /// releases.
    /// </summary>
    private IntPtr _mappedAddress;

    public MappedFileStream(string path, long length)
        : base(path, length)
    {
    }

    public IntPtr GetMappedAddress()
    {
        return _mappedAddress;
    }

    private void SetMappedAddress(IntPtr value)
    {
        _mappedAddress = value;
    }

    /// <summary>
    /// Validates everything before copying: both offsets must lie inside their streams, even when
    /// count is 0, and each range must end within its stream's length. An unopened source returns
    /// without copying, while an unopened destination is opened on demand.
    /// </summary>
    public static void CopyRange(MappedFileStream source, long sourceOffset, MappedFileStream destination, long destinationOffset, long count)
    {
        if (count < 0L)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109688261), StringTable.DecodeString(2109699112));
        }

        if (source == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109688304), StringTable.DecodeString(2109699191));
        }

        if (destination == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109688319), StringTable.DecodeString(2109688732));
        }

        if (sourceOffset < 0L || sourceOffset >= source.GetLength())
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109688298), StringTable.DecodeString(2109688750));
        }

        if (destinationOffset < 0L || destinationOffset >= destination.GetLength())
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109688081), StringTable.DecodeString(2109688581));
        }

        if (sourceOffset + count > source.GetLength())
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109688092), StringTable.DecodeString(2109688686));
        }

        if (destinationOffset + count > destination.GetLength())
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109688075), StringTable.DecodeString(2109688520));
        }

        if (count == 0L)
        {
            return;
        }

        if (source._fileHandle == null)
        {
            return;
        }

        if (destination._fileHandle == null)
        {
            destination.OpenFileHandle();
        }

        // View offsets are rounded down to a multiple of the granularity, because MapViewOfFile
        // needs aligned offsets, and the remainder becomes the delta inside the view. With a
        // granularity of 4096, an offset of 10000 gives base 8192 and delta 1808.
        long granularity = NativeBitmapInfo.Default.Stride;
        long sourceBase = sourceOffset / granularity * granularity;
        long sourceDelta = sourceOffset % granularity;
        long destinationBase = destinationOffset / granularity * granularity;
        long destinationDelta = destinationOffset % granularity;
        while (count > 0L)
        {
            long chunk = Math.Min(count, granularity);
            // The 64-bit base is split into high and low 32-bit halves, and the view size is delta
            // + chunk so the copied bytes fit after the delta.
            IntPtr sourceView = KernelInterop.MapViewOfFile(source.GetMappedAddress(), FileAccessFlags.Read, (uint)(sourceBase >> 32), (uint)(sourceBase & 4294967295L), new IntPtr(sourceDelta + chunk));
            IntPtr destinationView = KernelInterop.MapViewOfFile(destination.GetMappedAddress(), FileAccessFlags.Write, (uint)(destinationBase >> 32), (uint)(destinationBase & 4294967295L), new IntPtr(destinationDelta + chunk));
            KernelInterop.CopyMemory(new IntPtr(destinationView.ToInt64() + destinationDelta), new IntPtr(sourceView.ToInt64() + sourceDelta), new IntPtr(chunk));
            // Both views are unmapped each iteration, so only one pair is mapped at a time.
            KernelInterop.UnmapViewOfFile(sourceView);
            KernelInterop.UnmapViewOfFile(destinationView);
            sourceBase += granularity;
            destinationBase += granularity;
            count -= granularity;
        }
    }

    public override IValueAccessor<T> CreateAccessorForValueTypes<T>(int size)
    {
        if (_fileHandle == null)
        {
            OpenFileHandle();
        }

        return new NativeArrayAccessor<T>(this, size, NativeBitmapInfo.Default.Stride);
    }

    public override IValueAccessor<T> CreateViewAccessor<T>(MapOptions options, long offset)
    {
        if (_fileHandle == null)
        {
            OpenFileHandle();
        }

        return new ViewAccessor<T>(this, options, offset, NativeBitmapInfo.Default.Stride);
    }

    /// <summary>
    /// The base class resizes first. An unopened stream needs nothing more, since OpenFileHandle
    /// later maps at the current length. Otherwise the old mapping is closed and a new one is
    /// created at the new length.
    /// </summary>
    public override void ResizeBacking(long length)
    {
        base.ResizeBacking(length);
        if (_fileHandle == null)
        {
            return;
        }

        KernelInterop.CloseHandle(GetMappedAddress());
        SetMappedAddress(CreateMapping(_fileHandle, length));
    }

    protected override void ReleaseManagedResources()
    {
        // Interlocked.Exchange lets only one caller receive the non-null handle, so the mapping
        // and the file are closed at most once; the mapping is closed before the file handle.
        SafeFileHandle handle = Interlocked.Exchange(ref _fileHandle, null);
        if (handle != null)
        {
            KernelInterop.CloseHandle(GetMappedAddress());
            SetMappedAddress(IntPtr.Zero);
            handle.Close();
        }

        base.ReleaseManagedResources();
    }

    protected override void OpenFileHandle()
    {
        // A handle that fails to open is passed to ThrowLastError; on success the mapping is sized
        // to GetLength().
        _fileHandle = KernelInterop.CreateFile(FilePath, CreationFlags.GenericAll, 0u, IntPtr.Zero, ShareFlags.CreateAlways, 0u, IntPtr.Zero);
        if (_fileHandle.IsInvalid)
        {
            ThrowLastError();
        }

        SetMappedAddress(CreateMapping(_fileHandle, GetLength()));
    }

    private IntPtr CreateMapping(SafeFileHandle handle, long length)
    {
        // The length is split into high and low 32-bit halves as CreateFileMapping expects.
        IntPtr mapping = KernelInterop.CreateFileMapping(handle, IntPtr.Zero, ProtectionFlags.ReadWrite, (uint)(length >> 32), (uint)(length & 4294967295L), null);
        if (mapping == IntPtr.Zero)
        {
            ThrowLastError();
        }

        return mapping;
    }

    private void ThrowLastError()
    {
        int error = Marshal.GetLastWin32Error();
        // When the last error is 0 nothing is thrown, and the caller continues.
        if (error == 0)
        {
            return;
        }

        Exception inner = new Win32Exception(error);
        switch (error)
        {
            // Error 5 is reported as access denied and names the file's directory; error 112 is
            // reported as not enough space and gives the drive root, the needed size and the free
            // space. Any other error is wrapped as is.
            case 5:
                throw new FlatArrayException(ErrorKind.AccessDenied, string.Format(StringTable.DecodeString(2109688215), System.IO.Path.GetDirectoryName(FilePath)), inner);
            case 112:
                string root = System.IO.Path.GetPathRoot(FilePath);
                throw new FlatArrayException(ErrorKind.NotEnoughSpace, string.Format(StringTable.DecodeString(2109688118), root, StorageHelper.FormatSize(GetLength()), StorageHelper.FormatSize(StorageHelper.GetFreeSpace(root))), inner);
            default:
                throw FlatArrayException.FromException(inner);
        }
    }
}
