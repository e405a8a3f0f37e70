/*
 * Carries three integer indexes, a PixelFormat3 tag and a native-sized handle. Each is read and
 * written through a plain getter and setter, with no checks.
 */
using System;

internal sealed class IndexRecord2
{
    private int firstIndex;

    private int secondIndex;

    private int thirdIndex;

    private PixelFormat3 tag;

    /// <summary>
    /// nint is 4 bytes in 32-bit processes and 8 bytes in 64-bit ones; this class only stores the
    /// handle and never releases it.
    /// </summary>
    private nint handle;

    public int FirstIndex()
    {
        return firstIndex;
    }

    public void SetFirstIndex(int value)
    {
        firstIndex = value;
    }

    public int SecondIndex()
    {
        return secondIndex;
    }

    public void SetSecondIndex(int value)
    {
        secondIndex = value;
    }

    public int ThirdIndex()
    {
        return thirdIndex;
    }

    public void SetThirdIndex(int value)
    {
        thirdIndex = value;
    }

    public PixelFormat3 Tag()
    {
        return tag;
    }

    public void SetTag(PixelFormat3 value)
    {
        tag = value;
    }

    public nint Handle()
    {
        return handle;
    }

    public void SetHandle(nint value)
    {
        handle = value;
    }
}
