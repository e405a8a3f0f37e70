/*
 * Native callback using the Winapi convention, taking a source handle, info, index, flags, count
 * and two pointers.
 */
using System.Runtime.InteropServices;

[UnmanagedFunctionPointer(CallingConvention.Winapi)]
internal delegate void ProcessCallback(SourceHandle handle, SourceInfo info, int index, SourceFlags flags, int count, nint data, nint userData);
