/*
 * Carries progress data for one archive entry. The name and kind are set at construction; the
 * count, compression method, size, offset and a cancel flag are set afterwards.
 */
using System;
using System.Diagnostics;

[LabelAttribute2("For ZIP on Java we use a completely different implementation.")]
internal class ProgressEventArgs : EventArgs
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int count;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool cancelled;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CompressionMethod3 method;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ArchiveEntryKind kind;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string name;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private long size;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private long offset;

    /// <summary>
    /// Count, size, offset and the cancel flag start at their default values until a setter runs.
    /// </summary>
    internal ProgressEventArgs(string a, ArchiveEntryKind b)
    {
        this.name = a;
        this.kind = b;
    }

    public int GetCount()
    {
        return this.count;
    }

    public void SetCount(int a)
    {
        this.count = a;
    }

    public CompressionMethod3 GetMethod()
    {
        return this.method;
    }

    public void SetMethod(CompressionMethod3 a)
    {
        this.method = a;
    }

    public bool GetCancelled()
    {
        return this.cancelled;
    }

    /// <summary>
    /// Cancellation sticks because the value is OR-ed in: once true has been passed, a later false
    /// leaves the flag set.
    /// </summary>
    public void SetCancelled(bool a)
    {
        this.cancelled |= a;
    }

    public ArchiveEntryKind GetKind()
    {
        return this.kind;
    }

    public void SetKind(ArchiveEntryKind a)
    {
        this.kind = a;
    }

    public string GetName()
    {
        return this.name;
    }

    public void SetName(string a)
    {
        this.name = a;
    }

    public long GetSize()
    {
        return this.size;
    }

    public void SetSize(long a)
    {
        this.size = a;
    }

    public long GetOffset()
    {
        return this.offset;
    }

    public void SetOffset(long a)
    {
        this.offset = a;
    }
}
