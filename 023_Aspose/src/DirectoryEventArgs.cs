using System;

/// <summary>
/// Provides data for an event that carries a directory code.
/// </summary>
internal sealed class DirectoryEventArgs : EventArgs
{
    #region Fields

    /// <summary>
    /// The directory code carried by the event.
    /// </summary>
    public CharCode Directory;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DirectoryEventArgs"/> class.
    /// </summary>
    /// <param name="directory">The directory code carried by the event.</param>
    public DirectoryEventArgs(CharCode directory)
    {
        // The field is public and not read-only, so handlers can read or replace the code after
        // the event is raised.
        this.Directory = directory;
    }

    #endregion Constructors
}
