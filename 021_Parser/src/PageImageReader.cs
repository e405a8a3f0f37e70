using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;

/// <summary>
/// Reads images stored as base64 data in an XML document.
/// </summary>
internal sealed class PageImageReader : IDisposable
{
    private Stream _stream;

    /// <summary>
    /// Initializes a new instance of the <see cref="PageImageReader"/> class.
    /// </summary>
    /// <param name="stream">The stream that contains the XML document.</param>
    public PageImageReader(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(844075473));
        }

        _stream = stream;
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Reads images from the document.
    /// </summary>
    /// <returns>Images from the document.</returns>
    public IEnumerable<PageImageArea> ReadPageImages()
    {
        // Rewinds first so each call scans the whole document, whatever an earlier read left the
        // position at.
        _stream.Position = 0;
        IList<PageImageArea> images = new List<PageImageArea>();
        // The wrapper keeps disposing the XmlReader from closing the shared stream, which this
        // reader does not own.
        using (XmlReader reader = XmlReader.Create(new NonClosingStream(_stream, true)))
        {
            do
            {
                if (IsValidImageNode(reader))
                {
                    try
                    {
                        // ReadElementContentAsBase64 leaves the reader past the element, so the
                        // loop goes on without another Read.
                        images.Add(ReadImage(reader));
                    }
                    catch (XmlException)
                    {
                        // On malformed image content one node is skipped and the scan goes on;
                        // images found so far are returned when nothing is left.
                        if (!reader.Read())
                        {
                            return images;
                        }
                    }
                }
                else if (!reader.EOF)
                {
                    reader.Read();
                }
            }
            while (!reader.EOF);
        }
        return images;
    }

    private static PageImageArea ReadImage(XmlReader reader)
    {
        // The whole decoded image is held in memory before it is wrapped.
        Stream imageStream = new MemoryStream();
        FileType imageType = GetImageFileType(reader.GetAttribute("ContentType"));
        var buffer = new byte[4096];
        int read;
        do
        {
            // Reads in 4096-byte chunks until the element content is used up, which is signalled
            // by a return of zero.
            read = reader.ReadElementContentAsBase64(buffer, 0, buffer.Length);
            if (read > 0)
            {
                imageStream.Write(buffer, 0, read);
            }
        }
        while (read > 0);
        return new PageImageArea(StreamHelpers.NormalizeStream(imageStream), imageType, 0);
    }

    /// <summary>
    /// Advances the reader until the next binData start element; true only when its content type
    /// maps to a known image type.
    /// </summary>
    private static bool IsValidImageNode(XmlReader reader)
    {
        do
        {
            if (reader.IsStartElement("binData"))
            {
                return GetImageFileType(reader.GetAttribute("ContentType")) != null;
            }
        }
        while (reader.Read());
        return false;
    }

    /// <summary>
    /// Matching ignores case; any other content type gives null, so the element is skipped. A
    /// binData element without a ContentType attribute gives null as well.
    /// </summary>
    private static FileType GetImageFileType(string imageContentType)
    {
        switch ((imageContentType ?? string.Empty).ToUpperInvariant())
        {
            case "IMAGE/GIF": return FileType.GIF;
            case "IMAGE/JPEG": return FileType.JPEG;
            case "IMAGE/PNG": return FileType.PNG;
            case "IMAGE/BMP": return FileType.BMP;
            default: return null;
        }
    }

    private void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Only drops the reference; the stream stays open because the caller owns it.
            _stream = null;
        }
    }
}
