using System;
using System.Diagnostics;

/// <summary>
/// Can be applied more than once to the same method or property, and derived members do not inherit
/// it.
/// </summary>
[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
internal sealed class BindingNamesAttribute : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool mIsVisible;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string[] mPaths;

    public BindingNamesAttribute(bool visible, string path)
    {
        mIsVisible = visible;
        mPaths = new string[] { path };
    }

    /// <summary>
    /// The array is stored as given, not copied, so later changes to it show through GetNames.
    /// </summary>
    public BindingNamesAttribute(bool visible, params string[] paths)
    {
        mIsVisible = visible;
        mPaths = paths;
    }

    /// <summary>
    /// Gets the flag passed to the constructor.
    /// </summary>

    public bool GetFlag()
    {

        return mIsVisible;

    }

    /// <summary>
    /// Gets the names passed to the constructor.
    /// </summary>

    public string[] GetNames()
    {

        return mPaths;

    }
}
