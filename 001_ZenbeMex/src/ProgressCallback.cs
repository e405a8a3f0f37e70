/*
 * Cdecl native callback receiving an int progress value and a user data pointer.
 */
using System;
using System.Runtime.InteropServices;

#nullable disable
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal delegate void ProgressCallback(int progress, IntPtr userData);
