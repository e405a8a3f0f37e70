/*
 * Owns a native memory pointer and releases it on Dispose, turning the status of the release into
 * exceptions.
 */
using System;
using System.Diagnostics;

internal struct NativeHandle : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IntPtr ptr;

    public NativeHandle(IntPtr ptr)
    {
        // A zero pointer is rejected when the handle is constructed.
        if (ptr == IntPtr.Zero) throw new NamedStyle2();
        this.ptr = ptr;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly string FreeErrorFormat = StringTable.GetString(1247508873);
    public void Dispose()
    {
        ErrorCode2 status = NativeMethods2.FreeMemory(ptr);
        // Ok, AlreadyReleased and any status not listed below all return quietly. Invalid input,
        // access denied, failure and out of memory each throw their own exception type, and the
        // message is formatted with the pointer and the status.
        switch (status)
        {
            default:
            case ErrorCode2.Ok:
            case ErrorCode2.AlreadyReleased:
                return;

            case ErrorCode2.InvalidInput:
                throw new NamedStyle2(String.Format(FreeErrorFormat, ptr, status));
            case ErrorCode2.AccessDenied:
                throw new PermissionDeniedException(String.Format(FreeErrorFormat, ptr, status));
            case ErrorCode2.Fail:
                throw new TextElement(String.Format(FreeErrorFormat, ptr, status));
            case ErrorCode2.OutOfMemory:
                throw new OutOfMemoryException(String.Format(FreeErrorFormat, ptr, status));
        }
    }
}
