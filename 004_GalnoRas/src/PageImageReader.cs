/*
 * Extracts embedded images from an XML stream. Elements named binary whose content-type attribute
 * is JPEG, BMP, PNG or GIF have their base64 content decoded into memory. Each image is returned
 * as a PageImageArea. ReadImageAreas scans with an XmlReader over a NonClosingStream, calling
 * FindNextImageElement and ReadImageArea in turn, and both use GetFileType, so matching and typing
 * agree. Dispose only drops the stream reference.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;

internal sealed class PageImageReader : IDisposable {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Stream stream;

    public PageImageReader(Stream document) {
        if (document == null) {
            throw new ArgumentNullException("document");
        }

        stream = document;
    }

    public void Dispose() {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    public IEnumerable<PageImageArea> ReadImageAreas() {
        // Rewinding lets each call rescan the whole stream; setting Position requires a seekable
        // stream.
        stream.Position = 0;
        var areas = new List<PageImageArea>();
        using (var reader = XmlReader.Create(new NonClosingStream(stream, true))) {
            do {
                // False means Read found no more nodes; continue jumps to the loop test, where EOF
                // ends the scan.
                if (!FindNextImageElement(reader)) {
                    continue;
                }

                try {
                    areas.Add(ReadImageArea(reader));
                } catch (XmlException) {
                    if (!reader.Read()) {
                        return areas;
                    }

                    continue;
                }
            } while (!reader.EOF);
        }

        return areas;
    }

    private static PageImageArea ReadImageArea(XmlReader reader) {
        var imageStream = new MemoryStream();
        // The content-type is read first because reading the element content moves the reader past
        // the element and its attributes.
        var fileType = GetFileType(reader.GetAttribute("content-type"));
        var buffer = new byte[4096];
        int bytesRead;
        // Decodes the base64 text in 4096-byte chunks until a read returns 0, so an image of any
        // size is copied whole.
        do {
            bytesRead = reader.ReadElementContentAsBase64(buffer, 0, buffer.Length);
            if (bytesRead > 0) {
                imageStream.Write(buffer, 0, bytesRead);
            }
        } while (bytesRead > 0);

        return new PageImageArea(PassThroughStreams.ReturnStream(imageStream), fileType, 0d);
    }

    private static bool FindNextImageElement(XmlReader reader) {
        while (true) {
            // IsStartElement moves to content before testing. A binary element with an unsupported
            // content-type is stepped over like any other node.
            if (reader.IsStartElement("binary") && GetFileType(reader.GetAttribute("content-type")) != null) {
                return true;
            }

            if (!reader.Read()) {
                return false;
            }
        }
    }

    private static FileType GetFileType(string contentType) {
        // Matching ignores case: "image/png" becomes "IMAGE/PNG" and maps to PNG. A missing
        // attribute or another type such as "image/tiff" gives null.
        switch ((contentType ?? string.Empty).ToUpperInvariant()) {
            case "IMAGE/JPEG":
                return FileType.JPEG;
            case "IMAGE/BMP":
                return FileType.BMP;
            case "IMAGE/PNG":
                return FileType.PNG;
            case "IMAGE/GIF":
                return FileType.GIF;
        }

        return null;
    }

    private void Dispose(bool disposing) {
        if (disposing) {
            // Only the reference is dropped; the stream itself is not closed or disposed here.
            stream = null;
        }
    }
}
