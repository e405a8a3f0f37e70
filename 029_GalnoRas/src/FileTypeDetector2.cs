/*
 * Chooses a file type as one step in a chain of document factories. An AI file whose stream passes
 * structure validation is treated as PDF. Any other explicit type is returned unchanged, and only
 * Unknown is passed to the next factory through LoadInner.
 */
using GalnoRas.Viewer;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using System;
using System.IO;

internal sealed class FileTypeDetector2 : ResourceLoaderBase
{
    private readonly ILogger logger;

    public FileTypeDetector2(IDocumentFactory next, ILogger logger)
        : base(next)
    {
        this.logger = logger;
    }

    public override FileTypePair CreateDocument(Func<Stream> streamAction, Func<LoadOptions> options)
    {
        LoadOptions loadOptions = options.Invoke();
        Stream stream = streamAction.Invoke();

        if (loadOptions.FileType == FileType.AI && FileTypeDetector.TryValidateStructure(stream, this.logger))
        {
            return new FileTypePair(FileType.PDF);
        }

        // Reached also by an AI file that fails validation, which keeps the AI type.
        if (loadOptions.FileType != FileType.Unknown)
        {
            return new FileTypePair(loadOptions.FileType);
        }

        return LoadInner(streamAction, options);
    }
}
