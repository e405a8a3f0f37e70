/*
 * Holds file properties as plain fields with defaults. Only Timestamp and Title have accessor and
 * mutator methods, and those read and write the fields directly with no checks.
 */
using System;

/// <summary>
/// File properties
/// </summary>
internal sealed class FileMetadata
{
    internal DateTime Timestamp;

    /// <summary>
    /// Stays null until assigned, so readers must handle a missing identifier.
    /// </summary>
    internal byte[] Identifier = null;

    internal int Offset;

    internal int Kind;

    internal string Title = null;

    internal int Mode = 2;

    internal int[] Indices = null;

    internal int[] Offsets = null;

    internal string Name = null;

    internal string Description = null;

    internal int CodePage = 1200;

    #region Accessors

    public DateTime GetTimestamp()
    {
        return Timestamp;
    }

    public string GetTitle()
    {
        return Title;
    }

    #endregion

    #region Mutators

    public void SetTimestamp(DateTime creationDate)
    {
        Timestamp = creationDate;
    }

    /// <summary>
    /// Stores the value as given; a null is kept and later returned by GetTitle.
    /// </summary>
    public void SetTitle(string name)
    {
        Title = name;
    }

    #endregion
}
