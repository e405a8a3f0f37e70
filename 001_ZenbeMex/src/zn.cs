/*
 * Callback over handles that takes its state by ref, so the callee's changes reach the caller.
 */
using System;

internal delegate int NativeEnumProc(IntPtr handle, ref NativeTextState state);
