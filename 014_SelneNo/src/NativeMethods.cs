/*
 * P/Invoke declarations for Kernel32 functions that open files, create file mappings, map and
 * unmap views, query system information and copy raw memory. Handles returned as IntPtr are not
 * owned by a SafeHandle, so callers must pair each with CloseHandle or UnmapViewOfFile.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
#pragma warning disable 1591
#pragma warning disable 1570

/// <summary>
/// Imports methods of Win32 API.
/// </summary>
internal static class NativeMethods
{
    [DllImport(@"Kernel32", SetLastError = true, CharSet = CharSet.Unicode)]
    public static extern SafeFileHandle CreateFile(string FileName, [MarshalAs(UnmanagedType.U4)] FileAccess DesiredAccess, uint ShareMode, IntPtr SecurityAttributes, [MarshalAs(UnmanagedType.U4)] PReceipt CreationDisposition, uint FlagsAndAttributes, IntPtr hTemplateFile);

    /// <summary>
    /// The maximum mapping size is split into two 32-bit halves. For example, 5 GiB (0x140000000
    /// bytes) passes MaximumSizeHigh = 1 and MaximumSizeLow = 0x40000000.
    /// </summary>
    [DllImport(@"Kernel32", SetLastError = true, CharSet = CharSet.Unicode)]
    public static extern IntPtr CreateFileMapping(SafeFileHandle File, IntPtr Attributes, [MarshalAs(UnmanagedType.U4)] FileMapAccess Protect, uint MaximumSizeHigh, uint MaximumSizeLow, string Name);

    [DllImport(@"Kernel32", SetLastError = true, CharSet = CharSet.Unicode)]
    public static extern bool CloseHandle(IntPtr Object);

    [DllImport(@"Kernel32", SetLastError = true, CharSet = CharSet.Unicode)]
    public static extern IntPtr MapViewOfFile(IntPtr Object, [MarshalAs(UnmanagedType.U4)] MapProtection DesiredAccess, uint FileOffsetHigh, uint FileOffsetLow, IntPtr
        NumberOfBytesToMap);

    [DllImport(@"Kernel32", SetLastError = true, CharSet = CharSet.Unicode)]
    public static extern bool UnmapViewOfFile(IntPtr Object);

    [DllImport("Kernel32")]
    public static extern void GetSystemInfo(out NativeStructure SystemInfo);

    /// <summary>
    /// Binds to the RtlMoveMemory entry point. The length is an IntPtr, so it is pointer-sized and
    /// takes 64-bit counts in a 64-bit process.
    /// </summary>
    [DllImport(@"Kernel32", EntryPoint = "RtlMoveMemory", SetLastError = true)]
    public static extern void CopyMemory(IntPtr dest, IntPtr src, IntPtr length);
}
