/*
 * Wraps a WMF image and its byte stream, and offers them as a stream, a cached Base64 string, a
 * saved file, a PNG rendering and an SVG rendering. Each member that reads the image throws once
 * it is disposed. The data stream is moved to fileLength before it is handed out or encoded.
 * Dispose releases the WMF image and, depending on KeepOpen, the data stream.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using SelneNo;
using SelneNo.FileFormats.Wmf;
using SelneNo.ImageOptions;
using GalnoRas.Viewer.Drawing;

internal sealed class WmfImage2
 : MetafileImage
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private WmfImage wmfImage;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Image2DFormat imageFormat = Image2DFormat.Wmf;

    public static bool IsWmfStream2(Stream stream)
    {
        return MetafileImage.IsWmfStream((Stream)stream);
    }

    /// <summary>
    /// Despite its name, this checks a Base64 string through MetafileImage.IsWmfBase64, not a path
    /// on disk.
    /// </summary>
    public static bool IsWmfFile(string value)
    {
        return MetafileImage.IsWmfBase64((string)value);
    }

    [SpecialName]
    public override Image2DFormat GetImageFormat()
    {
        return WmfImage2.imageFormat;
    }

    public override Stream GetContentStream()
    {
        WmfImage2 image = this;
        if (image.DisposedState)
        {
            throw new ObjectDisposedException("WmfImage");
        }
        WmfImage2 image2 = this;
        if (image2.dataStream == null)
        {
            throw new InvalidOperationException("Internal error - Byte content of the WMF image cannot be NULL before the WmfImage instance is disposed");
        }
        WmfImage2 image3 = this;
        // The returned stream is this instance's own dataStream object, positioned at fileLength.
        image3.dataStream.Position = image3.fileLength;
        return image3.dataStream;
    }

    public override string GetTextualContent()
    {
        if (this.DisposedState)
        {
            throw new ObjectDisposedException("WmfImage");
        }
        // Encodes only on the first call and caches the result in sourceName until Dispose clears
        // it. The position is reset to fileLength after encoding as well, which leaves the stream
        // where GetContentStream would put it.
        if (this.sourceName == null)
        {
            this.dataStream.Position = this.fileLength;
            this.sourceName = Base64DataUri.EncodeStreamToBase64((Stream)this.dataStream, true);
            this.dataStream.Position = this.fileLength;
        }
        return this.sourceName;
    }

    public override void Save3(string fullPathToFile)
    {
        // The path is checked before the disposal state, so an invalid path raises
        // ArgumentException even on a disposed image.
        if (!PathValidator.IsValidPath((string)fullPathToFile))
        {
            throw new ArgumentException("File path is invalid", "fullPathToFile");
        }
        if (this.DisposedState)
        {
            throw new ObjectDisposedException("WmfImage");
        }
        ((DataStreamSupporter)this.wmfImage).Save(fullPathToFile, true);
    }

    public override void SetStream(Stream stream)
    {
        if (this.DisposedState)
        {
            throw new ObjectDisposedException("WmfImage");
        }
        StreamGuard.ValidateWritableStream(stream);
        // Remembered so the caller's stream can be moved back after saving, leaving it at the
        // start of the PNG.
        long position = stream.Position;
        WmfRasterizationOptions wmfRasterizationOptions = new WmfRasterizationOptions();
        // The page uses the image's own size, with borders of 5 horizontally and 10 vertically, on
        // a WhiteSmoke background.
        wmfRasterizationOptions.BackgroundColor = Color.WhiteSmoke;
        wmfRasterizationOptions.PageWidth = (float)wmfImage.Width;
        wmfRasterizationOptions.PageHeight = (float)wmfImage.Height;
        wmfRasterizationOptions.BorderX = 5f;
        wmfRasterizationOptions.BorderY = 10f;
        wmfRasterizationOptions.RenderMode = WmfRenderMode.Auto;

        PngOptions pngOptions = new PngOptions();
        pngOptions.VectorRasterizationOptions = wmfRasterizationOptions;

        this.wmfImage.Save(stream, (ImageOptionsBase)pngOptions);
        if (stream.Position != position)
        {
            stream.Position = position;
        }
    }

    public override void WriteImageData(Stream stream)
    {
        if (this.DisposedState)
        {
            throw new ObjectDisposedException("WmfImage");
        }
        StreamGuard.ValidateWritableStream(stream);
        // Unlike SetStream, this sets no border or background and leaves the stream position where
        // the save ends.
        WmfRasterizationOptions wmfRasterizationOptions = new WmfRasterizationOptions();
        wmfRasterizationOptions.PageWidth = (float)wmfImage.Width;
        wmfRasterizationOptions.PageHeight = (float)wmfImage.Height;
        SvgOptions svgOptions = new SvgOptions();
        svgOptions.VectorRasterizationOptions = wmfRasterizationOptions;
        wmfImage.Save(stream, svgOptions);
    }

    public override void Dispose()
    {
        if (this.DisposedState)
        {
            return;
        }
        this.sourceName = null;
        if (wmfImage != null)
        {
            ((DisposableObject)this.wmfImage).Dispose();
        }
        this.wmfImage = null;
        // When KeepOpen is false, the reference is dropped but the stream is not disposed here.
        if (this.KeepOpen && this.dataStream != null)
        {
            this.dataStream.Dispose();
        }
        this.dataStream = null;
        // This is set before RaiseDisposed, so any second Dispose call returns at the early check.
        this.DisposedState = true;
        this.RaiseDisposed();
    }
}
