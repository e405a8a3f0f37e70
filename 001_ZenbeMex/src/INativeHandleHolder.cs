/// <summary>
/// A disposable owner of a native pointer-sized handle, returned by GetHandle.
/// </summary>
internal interface INativeHandleHolder : System.IDisposable {
    nint GetHandle();
}
