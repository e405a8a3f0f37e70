/*
 * Base class for PNG page rendering. It rejects null options at construction and keeps them for
 * subclasses to read.
 */
using GalnoRas.Viewer.Options;
using System;

internal abstract class PngViewBase : PageStreamRenderer2
{
    protected readonly PngViewOptions pngOptions;

    protected PngViewBase(IViewerDocument document, PngViewOptions options)
        : base(document)
    {
        if (options == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678677610));
        }

        this.pngOptions = options;
    }
}
