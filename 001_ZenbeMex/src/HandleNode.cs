/*
 * Holds one native handle and a reference to the next node, so nodes can be chained into a singly
 * linked list. ReadHandle and WriteHandle read and write the same field as GetHandle and
 * SetHandle. Dispose only writes a log entry naming the node's runtime type and leaves handle and
 * next unchanged.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class HandleNode : INativeHandleHolder, IDisposable
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private nint handle;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private HandleNode next;

    public HandleNode()
    {
    }

    public HandleNode(nint handle, HandleNode next)
    {
        SetHandle(handle);
        SetNext(next);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public nint GetHandle()
    {
        return handle;
    }

    public void SetHandle(nint value)
    {
        handle = value;
    }

    public HandleNode GetNext()
    {
        return next;
    }

    public void SetNext(HandleNode value)
    {
        next = value;
    }

    public nint ReadHandle()
    {
        return this.GetHandle();
    }

    public void WriteHandle(nint value)
    {
        this.SetHandle(value);
    }

    public void Dispose() => Logger.Log(StringTable2.Lookup(-2077890402), new object[1]
    {
        (object) this.GetType()
    });

}
