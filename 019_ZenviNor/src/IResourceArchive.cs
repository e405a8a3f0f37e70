/// <summary>
/// Archive of named resource entries.
/// </summary>
internal interface IResourceArchive
{
    /// <summary>
    /// Determines whether the archive contains the specified entry.
    /// </summary>
    /// <param name="image">The entry name.</param>
    bool HasEntry(string image);

    /// <summary>
    /// Opens the specified entry.
    /// </summary>
    /// <param name="image">The entry name.</param>
    System.IO.Stream OpenEntry(string image);
}
