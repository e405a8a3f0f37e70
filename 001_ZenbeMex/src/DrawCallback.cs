/*
 * Cdecl native callback receiving format, width, height, bytes per row and a data pointer; keep
 * the delegate referenced while native code may still call it.
 */
using System;
using System.Runtime.InteropServices;

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal delegate void DrawCallback(int format, int w, int h, int bytesPerRow, IntPtr data);
