/*
 * P/Invoke declarations for Windows Kernel32 functions that query system information, open files,
 * map them into memory and copy raw memory. CreateFileMapping returns a plain IntPtr rather than a
 * safe handle, so callers must close it with CloseHandle, and each view from MapViewOfFile must be
 * released with UnmapViewOfFile.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

internal static class KernelInterop {
    /// <summary>
    /// Fills the given struct through an out parameter, so its layout must match what the native
    /// function writes.
    /// </summary>
    [DllImport("Kernel32", EntryPoint = "GetSystemInfo")]
    public static extern void GetSystemInfo(out NativeBitmapInfo info);

    /// <summary>
    /// SetLastError lets callers read the Win32 error code through Marshal.GetLastWin32Error when
    /// the returned handle is invalid.
    /// </summary>
    [DllImport("Kernel32", EntryPoint = "CreateFile", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern SafeFileHandle CreateFile(String fileName, [MarshalAs(UnmanagedType.U4)] CreationFlags access, UInt32 share, IntPtr securityAttributes, [MarshalAs(UnmanagedType.U4)] ShareFlags creationDisposition, UInt32 flagsAndAttributes, IntPtr templateFile);

    /// <summary>
    /// The 64-bit maximum size is passed as high and low 32-bit halves; zero for both maps the
    /// whole file.
    /// </summary>
    [DllImport("Kernel32", EntryPoint = "CreateFileMapping", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern IntPtr CreateFileMapping(SafeFileHandle file, IntPtr attributes, [MarshalAs(UnmanagedType.U4)] ProtectionFlags protection, UInt32 maximumSizeHigh, UInt32 maximumSizeLow, String name);

    [DllImport("Kernel32", EntryPoint = "CloseHandle", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern Boolean CloseHandle(IntPtr handle);

    /// <summary>
    /// The file offset is also split into high and low halves, and a zero pointer result signals
    /// failure.
    /// </summary>
    [DllImport("Kernel32", EntryPoint = "MapViewOfFile", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern IntPtr MapViewOfFile(IntPtr fileMapping, [MarshalAs(UnmanagedType.U4)] FileAccessFlags desiredAccess, UInt32 fileOffsetHigh, UInt32 fileOffsetLow, IntPtr numberOfBytesToMap);

    [DllImport("Kernel32", EntryPoint = "UnmapViewOfFile", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern Boolean UnmapViewOfFile(IntPtr baseAddress);

    /// <summary>
    /// Binds RtlMoveMemory under the name CopyMemory; it tolerates overlapping ranges, and the
    /// length is pointer-sized.
    /// </summary>
    [DllImport("Kernel32", EntryPoint = "RtlMoveMemory", SetLastError = true)]
    public static extern void CopyMemory(IntPtr destination, IntPtr source, IntPtr length);
}
