/// <summary>
/// Native callback delegate types. A delegate handed out as a function pointer must stay referenced
/// on the managed side for as long as native code can call it, or the garbage collector may reclaim
/// it.
/// </summary>
[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Winapi)]
internal delegate void NativeCallbackA(qvp source, ncn format, int index, jrt run, int count, nint context, nint data);

[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
internal delegate void NativeLayoutCallback(int x, int y, int width, int height, nint context);

/// <summary>
/// Same parameters as NativeCallbackA but a distinct type, so neither converts to the other.
/// </summary>
[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Winapi)]
internal delegate void NativeCallbackB(qvp source, ncn format, int index, jrt run, int count, nint context, nint data);

[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Winapi)]
internal delegate void NativeCallbackC(umj source, geh format, int index, cso run, int count, nint context, nint data);
