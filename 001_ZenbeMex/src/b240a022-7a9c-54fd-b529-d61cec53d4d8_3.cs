/// <summary>
/// Winapi callback with the BlockReadCallback signature; any delegate instance handed to native
/// code must stay referenced for as long as native code can call it.
/// </summary>
[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Winapi)]
internal delegate void BlockSeekCallback(StreamHandle source, StreamInfo info, int offset, StreamFlags flags, int length, nint buffer, nint state);
