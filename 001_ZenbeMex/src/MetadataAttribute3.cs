/*
 * Attribute carrying up to six strings. The first two are fixed by the constructor, and the other
 * four are optional settable properties. It can be applied any number of times to any target, is
 * not inherited, and hides all its members from the debugger.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = true)]
internal sealed class MetadataAttribute3 : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string mFirst;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string mSecond;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string mThird;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string mFourth;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string mFifth;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string mSixth;

    /// <summary>
    /// Sets the two read-only values; the other four stay null unless they are set as named
    /// arguments.
    /// </summary>
    public MetadataAttribute3(string first, string second)
    {
        mFirst = first;
        mSecond = second;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string First
    {
        get { return mFirst; }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Second
    {
        get { return mSecond; }
    }

    /// <summary>
    /// The settable properties have no checks, so any string or null is kept as given.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Third
    {
        get { return mThird; }
        set { mThird = value; }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Fourth
    {
        get { return mFourth; }
        set { mFourth = value; }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Fifth
    {
        get { return mFifth; }
        set { mFifth = value; }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Sixth
    {
        get { return mSixth; }
        set { mSixth = value; }
    }
}
