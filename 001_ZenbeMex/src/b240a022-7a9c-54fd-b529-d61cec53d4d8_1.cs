/// <summary>
/// Native-callable Winapi callback taking a stream handle, info, offset, flags, length, a buffer
/// pointer and a state pointer.
/// </summary>
[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Winapi)]
internal delegate void BlockReadCallback(StreamHandle source, StreamInfo info, int offset, StreamFlags flags, int length, nint buffer, nint state);
