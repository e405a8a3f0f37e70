/*
 * Native callback taking a handle, a CodeSet message and two pointer-sized parameters. It uses the
 * Winapi convention and suppresses the unmanaged code security check.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

#nullable disable
[UnmanagedFunctionPointer(CallingConvention.Winapi)]
[SuppressUnmanagedCodeSecurity]
internal delegate IntPtr NativeHandler(IntPtr handle, CodeSet message, IntPtr wParam, IntPtr lParam);
