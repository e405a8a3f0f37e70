/// <summary>
/// Callback type native code can call using the Winapi convention, the platform default, receiving
/// handle, info, offset, flags, length, buffer and state arguments.
/// </summary>
[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Winapi)]
internal delegate void BlockCopyCallback(SourceHandle source, SourceInfo info, int offset, SourceFlags flags, int length, nint buffer, nint state);
