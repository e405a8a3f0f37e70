/*
 * Builds image resources from a file path, a data URI or a bare base64 string. Each entry point
 * checks its arguments and ends in byje, which receives a stream, a name, an image type and an
 * external flag. LoadFromDataUri cuts the URI down to its MIME type and payload, then hands both
 * to LoadFromBase64, which decodes into a memory stream. When byje returns a resource, the stream
 * is left open with it; when byje returns null, the stream is disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Editor.HtmlCss.Resources.Images;

internal static partial class ImageResourceLoader
{
    private static readonly List<ImageType> supportedTypes = new List<ImageType>()
    {
        ImageType.Gif,
        ImageType.Tiff,
        ImageType.Jpeg,
        ImageType.Png,
        ImageType.Bmp,
        ImageType.Icon,
        ImageType.Svg,
        ImageType.Wmf,
        ImageType.Emf
    };

    internal static IImageResource LoadFromFile(string fullFilePath)
    {
        // The one-argument bxfi serves as the null, empty or whitespace test that the exception
        // message describes.
        if (TextDirectionAlt.bxfi(fullFilePath))
        {
            throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", (object)"Full file path"), "fullFilePath");
        }
        if (!File.Exists(fullFilePath))
        {
            throw new FileNotFoundException("Specified file is not found", fullFilePath);
        }
        FileInfo fileInfo = new FileInfo(fullFilePath);
        // On success the open stream goes to the resource, so it is disposed here only when byje
        // returns null or throws.
        FileStream fileStream = fileInfo.OpenRead();
        IImageResource resource;
        try
        {
            // The image type is parsed from the file name's extension, and a file load always
            // passes false for the external flag.
            resource = byje((Stream)fileStream, fileInfo.Name, ImageType.ParseFromFilenameWithExtension(fileInfo.Name), false);
        }
        catch
        {
            fileStream.Dispose();
            throw;
        }
        if (resource == null)
        {
            fileStream.Dispose();
        }
        return resource;
    }

    internal static IImageResource LoadFromDataUri(string dataUri, string name, bool isExternal)
    {
        if (TextDirectionAlt.bxfi(dataUri))
        {
            throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", (object)"String with base64-encoded content"), "dataUri");
        }
        // A null name is checked separately so that it raises ArgumentNullException rather than
        // the ArgumentException used for empty or whitespace names.
        if (name == null)
        {
            throw new ArgumentNullException("name");
        }
        if (TextDirectionAlt.bxfi(name))
        {
            throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", (object)"Name"), "name");
        }
        string trimmed = dataUri.Trim();
        if (!SubString.Create(trimmed, 0, 5).GetValue().Equals("data:", StringComparison.OrdinalIgnoreCase))
        {
            return null;
        }
        // Takes the MIME part between "data:" and ";base64,". If the URI lacks this shape and the
        // lookup yields null, the method returns null.
        SubString mimeType = TextDirectionAlt.bxfi(trimmed, "data:", ";base64,", 0, 0, false, TextDirectionAlt.Direction.FromStartToEnd, StringComparison.OrdinalIgnoreCase);
        if (mimeType == (SubString)null)
        {
            return null;
        }
        // Finds the payload by searching for "base64," from the end of the string toward its
        // start.
        string content = TextDirectionAlt.bxfi(trimmed, "base64,", false, TextDirectionAlt.Direction.FromEndToStart, StringComparison.OrdinalIgnoreCase);
        ImageType type = ImageType.Undefined;
        // A MIME part of length 0 or 1, as in "data:;base64,...", leaves the type Undefined and
        // hands the decision to byje.
        if (mimeType.Length() > 1)
        {
            type = ImageType.ParseFromMime(mimeType.GetValue());
        }
        return LoadFromBase64(content, name, type, isExternal);
    }

    internal static IImageResource LoadFromBase64(string base64Content, string name, ImageType type, bool isExternal)
    {
        if (TextDirectionAlt.bxfi(base64Content))
        {
            throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", (object)"String with base64-encoded content"), "base64Content");
        }
        if (name == null)
        {
            throw new ArgumentNullException("name");
        }
        if (TextDirectionAlt.bxfi(name))
        {
            throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", (object)"Name"), "name");
        }
        // The decoded bytes are written into this memory stream, and the returned resource keeps
        // the stream when byje succeeds.
        MemoryStream stream = new MemoryStream();
        DataUriHelper.DecodeFromBase64(base64Content, (Stream)stream, true);
        IImageResource resource = byje((Stream)stream, name, type, isExternal);
        if (resource == null)
        {
            stream.Dispose();
        }
        return resource;
    }
}
