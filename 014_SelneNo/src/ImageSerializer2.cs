using System;
using System.IO;

/// <summary>
/// Represents a scene node serializer
/// </summary>
internal sealed class ImageSerializer2
{
    /// <summary>
    /// Saves a scene node to a file
    /// </summary>
    /// <param name="filePath">Output file path</param>
    /// <param name="image">Scene node to serialize</param>
    public void SaveToFile(string filePath, SceneNode image)
    {
        // FileMode.Create truncates an existing file. The using block closes the stream even
        // though Save is told not to keep it open.
        using (FileStream stream = new FileStream(filePath, FileMode.Create))
        {
            Save(stream, image, false);
        }
    }

    /// <summary>
    /// Saves a scene node to a stream
    /// </summary>
    /// <param name="stream">Output stream</param>
    /// <param name="image">Scene node to serialize</param>
    public void Save(Stream stream, SceneNode image)
    {
        Save(stream, image, false);
    }

    /// <summary>
    /// Saves a scene node to a stream
    /// </summary>
    /// <param name="stream">Output stream</param>
    /// <param name="image">Scene node to serialize</param>
    /// <param name="keepStreamOpened">True to keep the <paramref name="stream"/> opened</param>
    public void Save(Stream stream, SceneNode image, bool keepStreamOpened)
    {
        // Both arguments are checked before a writer is created, so nothing is written to the
        // stream on null input.
        if (stream is null)
            throw new ArgumentNullException(nameof(stream));

        if (image is null)
            throw new ArgumentNullException(nameof(image));

        var binWriter = new LazyPackageReader(stream);
        // The keep-open choice is handed to the writer through this call before anything is
        // written.
        binWriter.SetIsLoaded(keepStreamOpened);
        binWriter.CreateReader().Write(image);
    }

    /// <summary>
    /// Reads a scene node from a file 
    /// </summary>
    /// <param name="filePath">File path to parse</param>
    /// <returns>Returns the scene node loaded from a file</returns>
    public SceneNode LoadFromFile(string filePath)
    {
        // The file stream is disposed as soon as Load returns.
        using (FileStream stream = File.OpenRead(filePath))
        {
            return Load(stream);
        }
    }

    /// <summary>
    /// Reads a scene node from a stream
    /// </summary>
    /// <param name="stream">Input stream</param>
    /// <returns>Returns the scene node loaded from the stream</returns>
    public SceneNode Load(Stream stream)
    {
        if (stream is null)
            throw new ArgumentNullException(nameof(stream));

        var resultBuilder = new XmlElementHandler(new ConfigReader());
        var reader = new XmlSettingsLoader();
        reader.SetHandler(resultBuilder);
        reader.LoadFromStream(stream);

        // The node is taken from the handler only after LoadFromStream has consumed the stream.
        return resultBuilder.GetCurrentNode();
    }
}
