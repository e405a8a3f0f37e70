/// <summary>
/// Same parameter shape as BlockReadCallback, declared as a separate Winapi delegate type for
/// native callers.
/// </summary>
[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Winapi)]
internal delegate void BlockWriteCallback(StreamHandle source, StreamInfo info, int offset, StreamFlags flags, int length, nint buffer, nint state);
