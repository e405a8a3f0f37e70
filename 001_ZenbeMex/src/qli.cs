/*
 * Native-callable callback signature; Winapi selects the platform's default convention, and wParam
 * and lParam are pointer-sized.
 */
using System;
using System.Runtime.InteropServices;

[UnmanagedFunctionPointer(CallingConvention.Winapi)]
internal delegate void NativeCallback(NativeContext context, NativeMessage message, int code, NativeEventKind kind, int flags, IntPtr wParam, IntPtr lParam);
