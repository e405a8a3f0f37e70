/*
 * Gives the WordML 2003 saving code access to the source document, its save options, the writer
 * and style names. It also lazily assembles one compound document from saveContext.shapeOrder.
 * Each entry's storage is saved into its own compound document, prefixed with its length,
 * compressed, and added as a stream under the entry's key. The combined document is built on the
 * first GetCompressedData call.
 */
using System;
using System.IO;
using ZenbeMex;
using ZenbeMex.Saving;

/// <summary>
/// Provides access to all necessary properties and services of the root object and the saving format.
/// </summary>
internal sealed class ImageRegistry
{
    // Saver objects and services
    private readonly SaveContext saveContext;
    private readonly WordMlWriter2 writer;
    private readonly StyleNameRegistry styleNames;

    /// <summary>
    /// Stays null until built. It also stays null when shapeOrder yields no streams, in which case
    /// every call rebuilds and returns null.
    /// </summary>
    private MemoryStream compressedData;

    internal ImageRegistry(SaveContext context, WordMlWriter2 htmlWriter)
    {
        saveContext = context;
        writer = htmlWriter;
        styleNames = new StyleNameRegistry(saveContext.SourceDocument.Styles);
    }

    internal Document GetDocument()
    {
        return saveContext.SourceDocument;
    }

    internal WordML2003SaveOptions GetSaveOptions()
    {
        // The cast throws if the context's options are of another type.
        return (WordML2003SaveOptions)saveContext.saveOptions;
    }

    internal WordMlWriter2 GetContext()
    {
        return writer;
    }

    internal string GetStyleName(int styleId)
    {
        return styleNames.GetName(styleId);
    }

    internal MemoryStream GetCompressedData()
    {
        if (compressedData == null)
        {
            BuildCompressedData();
        }

        return compressedData;
    }

    private void BuildCompressedData()
    {
        var ds = new CompoundDocument(Guid.Empty);
        foreach (var pair in saveContext.shapeOrder)
        {
            var description = pair.Key;
            // Each value must be a StorageDirectory for this cast to succeed.
            var hint = (StorageDirectory)pair.Value;
            var ddd = CompressStorage(hint);
            ds.GetRootStorage().AddStream(description, ddd);
        }

        // An empty root storage leaves compressedData null instead of saving an empty document.
        if (ds.GetRootStorage().Count > 0)
        {
            compressedData = new MemoryStream();
            ds.Save(compressedData);
        }
    }

    private static MemoryStream CompressStorage(StorageDirectory hint)
    {
        var srcStream = new CompoundDocument(hint);
        var pureData = new MemoryStream();

        srcStream.Save(pureData);
        // Save leaves the position at the end, so the stream is rewound before compression reads
        // it.
        pureData.Position = 0L;

        var memoryStream = new MemoryStream();

        // Output layout is a 4-byte length of the uncompressed data followed by the compressed
        // bytes.
        StreamUtil.WriteUInt32((uint)pureData.Length, memoryStream);
        CompressionHelper.CompressStreamTo(pureData, memoryStream, BufferMode.Compress);

        return memoryStream;
    }
}
