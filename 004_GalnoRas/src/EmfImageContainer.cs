/*
 * Serves an EMF metafile that is held both as a raw data stream and as a loaded EmfImage. Raw
 * access goes through the stream. Base64 text is computed once and cached. Exports render the
 * EmfImage to PNG, to SVG or to a file at its own width and height. After Dispose, the stream,
 * text, save and export members throw ObjectDisposedException, while GetFormat and the static
 * IsEmf checks keep working.
 */
using SelneNo.FileFormats.Emf;
using SelneNo.ImageOptions;
using System;
using System.IO;

internal sealed class EmfImageContainer : MetafileImage
{
    private static readonly GalnoRas.Viewer.Drawing.Image2DFormat ImageFormat = GalnoRas.Viewer.Drawing.Image2DFormat.Emf;

    private EmfImage emfImage;

    public static bool IsEmf(Stream stream) => MetafileImage.IsEmfStream(stream);

    public static bool IsEmf(string content) => MetafileImage.IsEmfBase64(content);

    public override GalnoRas.Viewer.Drawing.Image2DFormat GetFormat() => ImageFormat;

    public override Stream GetStream()
    {
        if (this.DisposedState)
        {
            throw new ObjectDisposedException("EmfImage");
        }
        if (this.dataStream == null)
        {
            throw new InvalidOperationException("Internal error - Byte content of the EMF image cannot be NULL before the EmfImage instance is disposed");
        }
        // Each call moves the shared stream to the offset held in fileLength, so earlier reads do
        // not shift where later callers start; the same stream instance is handed out each time.
        this.dataStream.Position = this.fileLength;
        return this.dataStream;
    }

    public override string GetTextualContent()
    {
        if (this.DisposedState)
        {
            throw new ObjectDisposedException("EmfImage");
        }
        // The Base64 text is encoded only on the first call and is kept in sourceName until
        // Dispose clears it.
        if (this.sourceName != null)
        {
            return this.sourceName;
        }
        this.dataStream.Position = this.fileLength;
        this.sourceName = Base64DataUri.EncodeStreamToBase64(this.dataStream, true);
        // The position is restored after encoding so that the stream is left where GetStream would
        // place it.
        this.dataStream.Position = this.fileLength;
        return this.sourceName;
    }

    public override void Save3(string fullPathToFile)
    {
        // The path is checked before the disposed state, so an invalid path raises
        // ArgumentException even after disposal.
        if (!PathValidator.IsValidPath(fullPathToFile))
        {
            throw new ArgumentException("File path is invalid", "fullPathToFile");
        }
        if (this.DisposedState)
        {
            throw new ObjectDisposedException("EmfImage");
        }
        this.emfImage.Save(fullPathToFile, true);
    }

    public override void SetStream(Stream outputStream)
    {
        if (this.DisposedState)
        {
            throw new ObjectDisposedException("EmfImage");
        }
        StreamGuard.ValidateWritableStream(outputStream);
        EmfRasterizationOptions vectorRasterizationOptions = new EmfRasterizationOptions();
        // PNG output is rendered at the image's own size onto a WhiteSmoke background, whereas the
        // SVG export below sets no background colour.
        vectorRasterizationOptions.BackgroundColor = SelneNo.Color.WhiteSmoke;
        vectorRasterizationOptions.PageWidth = this.emfImage.Width;
        vectorRasterizationOptions.PageHeight = this.emfImage.Height;
        PngOptions pngOptions = new PngOptions();
        pngOptions.VectorRasterizationOptions = vectorRasterizationOptions;
        this.emfImage.Save(outputStream, pngOptions);
    }

    public override void WriteImageData(Stream outputStream)
    {
        if (this.DisposedState)
        {
            throw new ObjectDisposedException("EmfImage");
        }
        StreamGuard.ValidateWritableStream(outputStream);
        EmfRasterizationOptions vectorRasterizationOptions = new EmfRasterizationOptions();
        vectorRasterizationOptions.PageWidth = this.emfImage.Width;
        vectorRasterizationOptions.PageHeight = this.emfImage.Height;
        SvgOptions svgOptions = new SvgOptions();
        svgOptions.VectorRasterizationOptions = vectorRasterizationOptions;
        this.emfImage.Save(outputStream, svgOptions);
    }

    public override void Dispose()
    {
        // Repeated calls return early, so resources are released and the Disposed event is raised
        // only once.
        if (this.DisposedState)
        {
            return;
        }
        this.sourceName = null;
        if (this.emfImage != null)
        {
            this.emfImage.Dispose();
            this.emfImage = null;
        }
        if (this.KeepOpen)
        {
            this.dataStream.Dispose();
        }
        // Once dataStream is cleared and DisposedState is set, later calls throw
        // ObjectDisposedException instead of touching released objects.
        this.dataStream = null;
        this.DisposedState = true;
        this.RaiseDisposed();
    }
}
