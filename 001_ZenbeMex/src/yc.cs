/*
 * Declares a callback that takes a pointer and state passed by ref, and returns an int.
 */
using System;

internal delegate int NativeCallback2(IntPtr p0, ref NativeCallbackState p1);
