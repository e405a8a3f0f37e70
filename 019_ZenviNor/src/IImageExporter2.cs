using ZenviNor.ImageOptions;
using System.Collections.Generic;

/// <summary>
/// Exports an image together with its sections and streams.
/// </summary>
internal interface IImageExporter2
{
    /// <summary>
    /// Members carry no contract of their own; callers should not assume any call order.
    /// </summary>
    IStreamStore GetHeader();

    IDrawingSurface2[] GetSections();

    IEditableStream GetOptions();

    bool IsCompressed();

    bool IsValid();

    bool HasResource(string name);

    Dictionary<string, System.IO.Stream> GetStreams();

    void Export(ImageOptionsBase options);
}
