/*
 * Mutable holder of an optional last-modified time and a version number, read and written through
 * getter and setter pairs.
 */
using System;

#pragma warning disable 1591

/// <exclude/>
internal sealed class TimestampSettings
{
    /// <summary>
    /// Null means no time has been set, which is the starting state.
    /// </summary>
    private DateTime? mLastModified;

    /// <summary>
    /// Starts at 11 until SetVersion replaces it.
    /// </summary>
    private int mVersion = 11;

    /// <exclude/>
    public TimestampSettings()
    {
    }

    /// <exclude/>
    public DateTime? GetLastModified()
    {
        return mLastModified;
    }

    /// <exclude/>
    public void SetLastModified(DateTime? value)
    {
        mLastModified = value;
    }

    /// <exclude/>
    public int GetVersion()
    {
        return mVersion;
    }

    /// <exclude/>
    public void SetVersion(int value)
    {
        mVersion = value;
    }
}
