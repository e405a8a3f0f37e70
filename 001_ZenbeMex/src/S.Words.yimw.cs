/*
 * Native callback delegate that uses the Cdecl calling convention and takes four ints and a state
 * pointer.
 */
using System;
using System.Runtime.InteropServices;

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal delegate void NativeCallback3(int first, int second, int third, int fourth, IntPtr state);
