/*
 * Keeps five byte-array references in a value type. Each one is read by a parameterless method and
 * replaced by a same-named overload that takes the new array. No array is allocated, copied or
 * checked, so a null stays null and callers share the arrays they pass in. Copies of the struct
 * share those arrays too.
 */
#region Using directives 

using System.Diagnostics;

#endregion

/// <summary>
/// Holds five byte buffers.
/// </summary>
internal struct BufferSet
{
    /// <summary>
    /// Hides this field from debugger variable views; each of the five fields carries the same
    /// attribute.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] bucket;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] bucket2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] bucket3;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] bucket4;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] bucket5;

    public byte[] Buffer1()
    {
        return this.bucket;
    }

    public void Buffer1(byte[] value)
    {
        this.bucket = value;
    }

    public byte[] Buffer2()
    {
        return this.bucket2;
    }

    public void Buffer2(byte[] value)
    {
        this.bucket2 = value;
    }

    public byte[] Buffer3()
    {
        return this.bucket3;
    }

    public void Buffer3(byte[] value)
    {
        this.bucket3 = value;
    }

    public byte[] Buffer4()
    {
        return this.bucket4;
    }

    public void Buffer4(byte[] value)
    {
        this.bucket4 = value;
    }

    public byte[] Buffer5()
    {
        return this.bucket5;
    }

    public void Buffer5(byte[] value)
    {
        this.bucket5 = value;
    }
}
