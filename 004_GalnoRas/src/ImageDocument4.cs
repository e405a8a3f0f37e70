/*
 * Wraps a raster image as a comparison session. The image is loaded from a path or a stream, or
 * taken ready-made, and stored alongside a length value. Compare passes this object and that
 * length to ComparisonRunner. Dispose frees the image and then raises the optional callback.
 * FileType2 maps the image's format onto the comparison file types.
 */
using SelneNo;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using ChangeType = GalnoRas.Comparison.Options.ChangeType;
using FileType = GalnoRas.Comparison.Result.FileType;

internal sealed class ImageDocument4 : ICompareSession, IChangeTypeHolder2, IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly RasterImage image;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly double length;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CallbackBase callback;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ChangeType changeType;

    /// <summary>
    /// The file is opened only to read its length, then closed before Image.Load reopens it by
    /// path. Any failure is logged and rethrown unchanged.
    /// </summary>
    public ImageDocument4(string filePath)
    {
        Stream stream = null;
        try
        {
            FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            stream = fileStream;
            length = stream.Length;
            stream.Close();
            stream.Dispose();
            image = (RasterImage)Image.Load(filePath);
        }
        catch (Exception ex)
        {
            LoggerHub.LogError(ex.Message, ex);
            throw;
        }
    }

    public ImageDocument4(Stream stream)
    {
        // Length is read before loading. The stream itself is not disposed here.
        length = stream.Length;
        image = (RasterImage)Image.Load(stream);
    }

    internal ImageDocument4(RasterImage image, double length)
    {
        this.length = length;
        this.image = image;
    }

    internal ImageDocument4(RasterImage image, double length, CallbackBase callback)
    {
        this.length = length;
        this.image = image;
        this.callback = callback;
    }

    /// <summary>
    /// Returns the stored length value, not a computed fraction.
    /// </summary>
    public double Progress()
    {
        return this.length;
    }

    public string Name()
    {
        return "Image";
    }

    public ChangeType GetChangeType()
    {
        return this.changeType;
    }

    public void SetChangeType(ChangeType value)
    {
        this.changeType = value;
    }

    public object GetContents()
    {
        return this.image;
    }

    /// <summary>
    /// Each call returns a new list holding one PageCompareBase over the same image.
    /// </summary>
    public List<IDocumentRenderer> Changes()
    {
        List<IDocumentRenderer> changes = new List<IDocumentRenderer>();
        changes.Add(new PageCompareBase(this.image));
        return changes;
    }

    public IComparisonResult Compare(ICompareSession target, GalnoRas.Comparison.Options.SaveOptions saveOptions, GalnoRas.Comparison.Options.CompareOptions compareOptions)
    {
        return ComparisonRunner.RunComparison(this, this.length, target, saveOptions, compareOptions);
    }

    public void Dispose()
    {
        // The Disposed check keeps repeated Dispose calls from disposing the image twice. The
        // callback, however, is raised on every call.
        if (!this.image.Disposed)
        {
            this.image.Dispose();
        }

        if (this.callback != null)
        {
            this.callback.Raise();
        }
    }

    /// <summary>
    /// Jpeg and Jpeg2000 both report JPEG. Every format not listed reports UNKNOWN.
    /// </summary>
    public FileType FileType2()
    {
        switch (this.image.FileFormat)
        {
        case SelneNo.FileFormat.Bmp:
            return FileType.BMP;
        case SelneNo.FileFormat.Jpeg:
        case SelneNo.FileFormat.Jpeg2000:
            return FileType.JPEG;
        case SelneNo.FileFormat.Png:
            return FileType.PNG;
        case SelneNo.FileFormat.Gif:
            return FileType.GIF;
        default:
            return FileType.UNKNOWN;
        }
    }
}
