using System;
using System.Collections.Generic;
using SelneNo;

[Api]
internal static class ImageFormatMap
{
    /// <summary>
    /// Table order matters: the first format listing an extension comes first in the list for it.
    /// Custom and Unknown map to an empty extension, so they count as known but lookup by extension
    /// never returns them.
    /// </summary>
    private static readonly Dictionary<FileFormat, string[]> FormatExtensions = new Dictionary<FileFormat, string[]>
    {
        { FileFormat.Apng, new[] { ".apng", ".png" } },
        { FileFormat.Avif, new[] { ".avif" } },
        { FileFormat.BigTiff, new[] { ".tif", ".btf", ".tf8", ".tiff" } },
        { FileFormat.Bmp, new[] { ".bmp" } },
        { FileFormat.Cdr, new[] { ".cdr" } },
        { FileFormat.Cmx, new[] { ".cmx" } },
        { FileFormat.Custom, new[] { string.Empty } },
        { FileFormat.Dicom, new[] { ".dcm", ".dicom" } },
        { FileFormat.Djvu, new[] { ".dj", ".djvu" } },
        { FileFormat.Dng, new[] { ".dng" } },
        { FileFormat.Dxf, new[] { ".dxf" } },
        { FileFormat.Emf, new[] { ".emf" } },
        { FileFormat.Emz, new[] { ".emz" } },
        { FileFormat.Eps, new[] { ".eps" } },
        { FileFormat.FOdg, new[] { ".fodg" } },
        { FileFormat.Gif, new[] { ".gif" } },
        { FileFormat.Html5Canvas, new[] { ".html5" } },
        { FileFormat.Ico, new[] { ".ico" } },
        { FileFormat.Jpeg, new[] { ".jpeg", ".jpg" } },
        { FileFormat.Jpeg2000, new[] { ".j2c", ".j2k", ".jp2", ".jpc" } },
        { FileFormat.Odg, new[] { ".odg" } },
        { FileFormat.Otg, new[] { ".otg" } },
        { FileFormat.Pdf, new[] { ".pdf" } },
        { FileFormat.Png, new[] { ".png" } },
        { FileFormat.Psd, new[] { ".psd" } },
        { FileFormat.Svg, new[] { ".svg" } },
        { FileFormat.Svgz, new[] { ".svgz" } },
        { FileFormat.Tga, new[] { ".tga" } },
        { FileFormat.Tiff, new[] { ".tif", ".tiff" } },
        { FileFormat.Unknown, new[] { string.Empty } },
        { FileFormat.Webp, new[] { ".webp" } },
        { FileFormat.Wmf, new[] { ".wmf" } },
        { FileFormat.Wmz, new[] { ".wmz" } },
    };

    /// <summary>
    /// Filled only in the static constructor and only read afterwards. Keys are lower-case and
    /// include the leading dot.
    /// </summary>
    private static readonly Dictionary<string, List<FileFormat>> ExtensionFormats = new Dictionary<string, List<FileFormat>>();

    static ImageFormatMap()
    {
        foreach (var kvp in FormatExtensions)
        {
            var format = kvp.Key;
            var extensions = kvp.Value;

            for (var i = 0; i < extensions.Length; i++)
            {
                var extension = extensions[i];
                if (ExtensionFormats.TryGetValue(extension, out var matchedFormats))
                {
                    // Skips formats already present, so repeated extensions never add
                    // duplicates.
                    if (!matchedFormats.Contains(format))
                    {
                        matchedFormats.Add(format);
                    }
                }
                else
                {
                    // Every extension this format is first to claim gets its own new list. A
                    // later format with the same extension is appended to it; for example, Png
                    // joins the list Apng created for ".png".
                    ExtensionFormats[extension] = new List<FileFormat>(1) { format };
                }
            }
        }
    }

    public static List<FileFormat> GetFormatsByExtension(string extension)
    {
        // Trims and lower-cases, so " .JPG " finds Jpeg. The dot is required: "jpg" finds nothing.
        var loweredValue = extension?.Trim().ToLowerInvariant();
        // Null, blank or unmapped input gives null, not an empty list. The result is a copy, so
        // callers may change it without touching the shared map.
        return string.IsNullOrEmpty(loweredValue) || !ExtensionFormats.TryGetValue(loweredValue, out var res) 
            ? null 
            : new List<FileFormat>(res);
    }

    /// <summary>
    /// Only tests membership in the table, so Custom and Unknown also return true.
    /// </summary>
    [Api]
    public static bool IsKnownFormat(FileFormat format) => FormatExtensions.ContainsKey(format);
}
