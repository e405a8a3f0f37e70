/*
 * Gives each instance a numbered handle, binds itself to the thread that acquires it, and forwards
 * native ANSI strings to a delegate. Acquire with a holder records the calling thread as owner and
 * a null holder clears it; once owned, a call from any other thread throws ConversionException.
 * InvokeCallback turns the pointer into a string and returns what the delegate returns. Release
 * and Unregister do nothing, and RunBenchmarks calls aflq on five new objects in turn.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

internal sealed class ThreadBoundCallbackHost : BenchmarkSuiteBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Clock.lwt callback;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int depth;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static int instanceCounter;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Thread ownerThread;

    public ThreadBoundCallbackHost()
    {
        // Interlocked.Increment gives each instance a distinct number starting at 1, even when
        // instances are built on several threads at once.
        euob = new ApiResult(new IntPtr(Interlocked.Increment(ref instanceCounter)));
    }

    public ThreadBoundCallbackHost(ApiResult result, Clock.lwt handler)
        : this()
    {
        // A supplied result replaces the numbered handle unless it equals ApiResult.dsyp.
        if (result != ApiResult.dsyp)
        {
            euob = result;
        }
        callback = handler;
        euoc = new CellStyle(new IntPtr?(new IntPtr(2)), Color2.Window, 16, 0, 0, Color2.None, 2, false);
    }

    public override void Release()
    {
    }

    public override void Acquire(IHandleHolder2 holder)
    {
        Thread thread = Thread.CurrentThread;
        // While unowned any thread may acquire; afterwards only the owner may acquire again or
        // clear ownership.
        if (ownerThread != null && thread != ownerThread)
        {
            throw new ConversionException(StringTable.cgza(1246033445));
        }
        if (holder != null)
        {
            ownerThread = Thread.CurrentThread;
        }
        else
        {
            ownerThread = null;
        }
    }

    [SpecialName]
    public override bool IsOwnerThread()
    {
        // False while unowned or when called from a thread other than the owner.
        return ownerThread != null && ownerThread == Thread.CurrentThread;
    }

    public override IntPtr InvokeCallback(IntPtr pointer)
    {
        // PtrToStringAnsi returns null for a zero pointer, so the delegate then gets null.
        string param = Marshal.PtrToStringAnsi(pointer);
        return callback.Invoke(param);
    }

    [SpecialName]
    public override int Depth()
    {
        return depth;
    }

    [SpecialName]
    public override void SetDepth(int value)
    {
        depth = value;
    }

    public override void Unregister(IHandleHolder2 holder)
    {
    }

    public override void RunBenchmarks()
    {
        new GraphicsInterop().aflq();
        new TraceQueue().aflq();
        new oqx().aflq();
        new slf().aflq();
        new ijd().aflq();
    }

    /// <summary>
    /// Calls euod(true) whether disposing is true or false.
    /// </summary>
    protected override void DisposeCore(bool disposing)
    {
        euod(true);
    }
}
