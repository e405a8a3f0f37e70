/*
 * Native callback using the platform-default Winapi convention, taking a format, two ImageData2
 * values, a count and two pointers.
 */
using System.Runtime.InteropServices;

[UnmanagedFunctionPointer(CallingConvention.Winapi)]
internal delegate void BlitCallback(int format, ImageData2 source, ImageData2 target, int count, nint data, nint userData);
