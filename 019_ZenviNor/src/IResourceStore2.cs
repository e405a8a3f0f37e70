using System.IO;

/// <summary>
/// Store that opens drawing models from files and streams.
/// </summary>
internal interface IResourceStore2
{
    /// <summary>
    /// Determines whether the specified file exists in the store.
    /// </summary>
    /// <param name="obj">The object name.</param>
    bool Exists(string p0);

    /// <summary>
    /// Determines whether the specified stream exists in the store.
    /// </summary>
    /// <param name="obj">The stream.</param>
    bool Exists(Stream p0);

    /// <summary>
    /// Opens the drawing model from a file.
    /// </summary>
    /// <param name="image">The file name.</param>
    DrawingModel2 OpenFile(string p0);

    /// <summary>
    /// Opens the drawing model from a stream.
    /// </summary>
    /// <param name="image">The stream.</param>
    DrawingModel2 OpenStream(Stream p0);
}
