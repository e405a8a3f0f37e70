/// <summary>
/// Winapi callback that maps a context, a kco value and two pointers to a pointer.
/// </summary>
[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Winapi)]
[System.Security.SuppressUnmanagedCodeSecurity]
internal delegate nint NativeTransformCallback(nint context, kco kind, nint source, nint target);
