using System;
using System.IO;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Options;

/// <summary>
/// Document factory for formats that cannot be loaded.
/// </summary>
internal sealed class UnsupportedLoader : IDocumentFactory
{
    public UnsupportedLoader()
    {
    }

    /// <summary>
    /// Always throws. Neither factory is ever invoked, and no document is returned.
    /// </summary>
    public FileTypePair CreateDocument(Func<Stream> streamFactory, Func<LoadOptions> loadOptionsFactory)
    {
        throw new GalnoRasViewerException(StringTable.Lookup(678695643));
    }
}
