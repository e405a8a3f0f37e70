/*
 * Describes a cdecl native callback that takes two pointer-sized values and an int code and
 * returns an int.
 */
using System;
using System.Runtime.InteropServices;

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal delegate int NativeCallbackInt(nint state, int code, nint data);
