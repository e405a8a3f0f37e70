/*
 * Native-callable comparer of two unmanaged pointers, returning an int under cdecl.
 */
using System;
using System.Runtime.InteropServices;

#nullable disable
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal delegate int CompareHandler(IntPtr left, IntPtr right);
