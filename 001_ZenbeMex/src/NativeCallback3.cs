/*
 * Callback signature marshalled as a native function pointer that uses the platform's default
 * Winapi calling convention and returns nothing.
 */
using System;
using System.Runtime.InteropServices;

[UnmanagedFunctionPointer(CallingConvention.Winapi)]
internal delegate void NativeCallback3(dah source, cm target, int kind, gnj data, int size, IntPtr context, IntPtr state);
