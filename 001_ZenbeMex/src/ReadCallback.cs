/*
 * Has the same signature as ProcessCallback, yet the two delegate types cannot be converted into
 * each other.
 */
using System.Runtime.InteropServices;

[UnmanagedFunctionPointer(CallingConvention.Winapi)]
internal delegate void ReadCallback(SourceHandle handle, SourceInfo info, int index, SourceFlags flags, int count, nint data, nint userData);
