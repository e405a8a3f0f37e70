/*
 * Maps file names and streams to DocumentFormat2 values and derives names from them. The extension
 * lookup in ResolveFileType feeds both the numeric category id and the category label. The label
 * path first checks a short list of per-format overrides. If none applies, it falls back to the
 * category id from FileTypeCategoryMap, with the image and email categories split further by
 * format. The stream paths detect the format from content, optionally helped by a file name, and
 * build a name of the form "<id>.<lowercased format>".
 */
using System;
using System.IO;

using GalnoRas.Viewer;
using GalnoRas.Viewer.Exceptions;

internal static partial class FileTypeResolver
{
    public static DocumentFormat2 ResolveFileType(string fileName)
    {
        // The extension comes from abrz and is looked up in FileFormatRegistry.
        string extension = abrz(fileName);
        return FileFormatRegistry.GetFormatByExtension(extension);
    }

    public static DocumentFormat2 ToFileType(FileType fileType)
    {
        FileType viewerFileType = fileType;
        return ViewerFileTypes.ToViewerFileType(viewerFileType);
    }

    public static DocumentFormat2 ResolveFileTypeFromStream(Stream stream, string fileName)
    {
        var detector = new FileFormatDetector();
        var source = new StreamSource(stream);
        // A non-empty name is passed to DetectWithPassword together with the stream source; a null
        // or empty name leaves detection to the stream content alone.
        if (!string.IsNullOrEmpty(fileName))
            return detector.DetectWithPassword(source, fileName);
        return detector.Detect(source);
    }

    public static string BuildStreamFileName(Stream stream, string fileName) {
        try
        {
            var fileType = ResolveFileTypeFromStream(stream, fileName);
            // An Undefined format is rejected with the same message as the end-of-stream case, so
            // callers see one exception type for both failures.
            if (fileType == DocumentFormat2.Undefined)
                throw new GalnoRasViewerException("Failed to determine file type from stream. Please use overloaded method which accepts stream as first parameter and file name as second e.g. GetDocumentInfo(Stream fileStream, string fileName)");

            // A seekable stream is named after its decimal fingerprint, and a non-seekable one
            // after a new GUID in hyphenated "D" form on each call. For example, a non-seekable
            // Tiff stream becomes "<guid>.tiff".
            if (stream.CanSeek)
            {
                string streamName = StreamHelpers2.GetFingerprintDecimal(stream);
                return string.Format("{0}.{1}", streamName, fileType.ToString().ToLower());
            }
            else
            {
                return string.Format("{0:D}.{1}", Guid.NewGuid(), fileType.ToString().ToLower());
            }
        }
        catch (EndOfStreamException)
        {
            throw new GalnoRasViewerException("Failed to determine file type from stream. Please use overloaded method which accepts stream as first parameter and file name as second e.g. GetDocumentInfo(Stream fileStream, string fileName)");
        }
    }

    public static int GetCategoryId(string filename)
    {
        var guessedFileType = ResolveFileType(filename);
        // A new category map is created on every call.
        var categoryMap = new FileTypeCategoryMap();
        return categoryMap.GetCategory(guessedFileType);
    }

    public static string GetFileCategory(string filename)
    {
        var guessedFileType = ResolveFileType(filename);
        // Per-format overrides take precedence: Xml gives "Words" and Eps gives "Pdf". An empty
        // result means there is no override, so the category-based label is used.
        string guessedFileTypeExtension = GetViewerFileExtensionName(guessedFileType);
        if (string.IsNullOrEmpty(guessedFileTypeExtension))
            return GetViewerFileDefaultExtensionNameFromFileType(guessedFileType);
        return guessedFileTypeExtension;
    }

    private static string GetViewerFileDefaultExtensionNameFromFileType(DocumentFormat2 fileType) {
        var categoryMap = new FileTypeCategoryMap();
        int category = categoryMap.GetCategory(fileType);
        var result = "Unknown";
        // Ids 1–4 and 7–11 map to fixed labels, while 5 and 6 are refined by format; any other id
        // yields "Unknown". For example, a format in category 4 gives "Cells".
        switch (category)
        {
            default:
                break;
            case 4:
                {
                    result = "Cells";
                    break;
                }
            case 1:
                {
                    result = "Words";
                    break;
                }
            case 3:
                {
                    result = "Slides";
                    break;
                }
            case 2:
                {
                    result = "Pdf";
                    break;
                }
            case 5:
                {
                    result = GetImageFileTypeExtensionName(fileType);
                    break;
                }
            case 6:
                {
                    result = GetEmailFileTypeExtensionName(fileType);
                    break;
                }
            case 7:
                {
                    result = "Diagram";
                    break;
                }
            case 8:
                {
                    result = "Project";
                    break;
                }
            case 9:
                {
                    result = "CAD";
                    break;
                }
            case 10:
                {
                    result = "Note";
                    break;
                }
            case 11:
                {
                    result = "Archive";
                    break;
                }
        }
        return result;
    }

    private static string GetEmailFileTypeExtensionName(DocumentFormat2 fileType) {
        // Reached only for category 6: Mht is labelled "Words" and every other format "Email".
        switch (fileType)
        {
            case DocumentFormat2.Mht:
            {
                return "Words";
            }
            default:
            {
                return "Email";
            }
        }
    }

    private static string GetImageFileTypeExtensionName(DocumentFormat2 fileType) {
        // Reached only for category 5: Tiff and Dng give "TaggedImage", Emf and Wmf give "CAD",
        // and Xps and Oxps give "Pdf". Any format not listed gives "Image".
        switch (fileType)
        {
            case DocumentFormat2.Tiff:
            case DocumentFormat2.Dng:
            {
                return "TaggedImage";
            }
            case DocumentFormat2.Emf:
            case DocumentFormat2.Wmf:
            {
                return "CAD";
            }
            case DocumentFormat2.Djvu:
            {
                return "Djvu";
            }
            case DocumentFormat2.Xps:
            case DocumentFormat2.Oxps:
            {
                return "Pdf";
            }
            case DocumentFormat2.Svg:
            {
                return "Svg";
            }
            case DocumentFormat2.Dicom: {
                return "Dicom";
            }
            default:
            {
                return "Image";
            }
        }
    }

    private static string GetViewerFileExtensionName(DocumentFormat2 fileType)
    {
        string result = string.Empty;
        // The default case leaves the result empty, which GetFileCategory treats as no override.
        switch (fileType)
        {
            default:
                break;
            case DocumentFormat2.Xml:
                {
                    result = "Words";
                    break;
                }
            case DocumentFormat2.Eps:
                {
                    result = "Pdf";
                    break;
                }
        }
        return result;
    }
}
