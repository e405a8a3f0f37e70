/*
 * Pairs a native handle and its owning options with either a status or a result code. kind records
 * which constructor was used.
 */
using System;
using System.Diagnostics;

internal struct TypedHandle
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ErrorCode kind;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal short code;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal Options owner;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal IntPtr handle;

    public TypedHandle(StatusCode status, Options owner, IntPtr handle)
    {
        kind = ErrorCode.Status;
        // Narrowing through ushort keeps the low 16 bits. A value such as 0x8001 therefore becomes
        // -32767 in code.
        code = (short)(ushort)status;
        this.owner = owner;
        this.handle = handle;
    }

    public TypedHandle(ResultCode3 result, Options owner, IntPtr handle)
    {
        kind = ErrorCode.Result;
        code = (short)(ushort)result;
        this.owner = owner;
        this.handle = handle;
    }

    public override string ToString()
    {
        // The format receives kind, code, owner and handle in that order.
        return string.Format(StringTable.GetString(1246020827), new object[] { kind, code, owner, handle });
    }
}
