/*
 * Keeps static lookups from file extensions and file formats to image option instances. It answers
 * which options to use for a file name, an image or a list of formats. RegisterOptions fills the
 * extension map and the shared format map, while TryAddFormatOptions fills a separate format map
 * that only GetFormatOptionsClone reads. Readers of the shared maps call
 * ImageExportersRegistry.EnsureStandardImageExporters before looking anything up. Stored options
 * are handed out as clones, never as the stored object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;

internal sealed class ImageOptionsRegistry
{
    /// <summary>
    /// Maps an extension without its dot, lowercased, to every options object registered for it, in
    /// registration order. The same object may appear more than once.
    /// </summary>
    private static Dictionary<string, List<ImageOptionsBase>> extensionToOptionsMap = new Dictionary<string, List<ImageOptionsBase>>();
    /// <summary>
    /// Holds one options object per format, and the first registration for a format is kept.
    /// </summary>
    private static Dictionary<FileFormat, ImageOptionsBase> extensionFormatToOptionsMap = new Dictionary<FileFormat, ImageOptionsBase>();

    private static Dictionary<FileFormat, ImageOptionsBase> extensionFormatToOptionsMapPrivate = new Dictionary<FileFormat, ImageOptionsBase>();
    public static bool TryAddFormatOptions(FileFormat format, ImageOptionsBase option)
    {
        if (option == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312537302));
        }
        // First registration wins: a second call for the same format leaves the stored options
        // unchanged and returns false.
        bool added = !extensionFormatToOptionsMapPrivate.ContainsKey(format);
        if (added)
        {
            extensionFormatToOptionsMapPrivate[format] = option;
        }
        return added;
    }

    public static ImageOptionsBase GetFormatOptionsClone(FileFormat format)
    {
        if (extensionFormatToOptionsMapPrivate.TryGetValue(format, out ImageOptionsBase o))
        {
            return o.Clone();
        }
        return null;
    }

    public static FileFormat GetFormatOf(ImageOptionsBase imageOptions)
    {
        if (imageOptions == null)
        {
            return FileFormat.Unknown;
        }
        ImageExportersRegistry.EnsureStandardImageExporters();
        Type optionsType = imageOptions.GetType();
        // Matches on the exact runtime type, so a subclass of a registered options type yields
        // Unknown. If two formats share a type, the first one in dictionary enumeration order
        // wins.
        foreach (var kvp in extensionFormatToOptionsMap)
        {
            if (optionsType == kvp.Value.GetType())
            {
                return kvp.Key;
            }
        }
        return FileFormat.Unknown;
    }

    public static void ValidateExtensionOptions(string filename, ImageOptionsBase options)
    {
        // Options whose full type name lacks a fixed prefix skip validation entirely.
        if (!options.GetType().FullName.StartsWith("Aspose"))
        {
            return;
        }
        var ext = Path.GetExtension(filename).Trim().ToLower();
        // An empty extension or a bare dot is not validated, and neither is an extension with no
        // registered options. For example, "a.PNG" becomes "png", and the call throws only if
        // "png" is registered and none of its options has exactly the type passed in.
        if (ext.Length < 2)
        {
            return;
        }
        ext = ext.Substring(1);
        ImageExportersRegistry.EnsureStandardImageExporters();
        if (!extensionToOptionsMap.ContainsKey(ext))
        {
            return;
        }
        foreach (ImageOptionsBase imageOption in extensionToOptionsMap[ext])
        {
            if (imageOption.GetType() == options.GetType())
            {
                return;
            }
        }
        throw new ArgumentException($"Export options mismatch. File name should contain '.{ext}' extension to export with such options.");
    }

    public static ImageOptionsBase FindOptionsForImage(string fileName, Image image)
    {
        var hasVectorOperations = (image as VectorImage)?.HasOperations() ?? false;
        var imageType = image.GetType();
        var imageTypeNameSpace = typeof(Image)?.Namespace;
        var imageNameSpace = imageType?.Namespace ?? string.Empty;
        // The name checks below apply only when the image type's namespace starts with the
        // namespace of Image.
        var isImageFromDifferentNameSpace = imageTypeNameSpace == null || !imageNameSpace.StartsWith(imageTypeNameSpace);
        var ext = Path.GetExtension(fileName ?? string.Empty).Trim().ToLower();
        if (ext.Length < 2) // filename == "" or filename == "*."
        {
            return null;
        }
        ext = ext.Substring(1);

        if (ext.Length == 0)
        {
            return null;
        }

        if (!isImageFromDifferentNameSpace)
        {
            var imageTypeNameLow = imageType?.Name?.ToLower();
            if (imageTypeNameLow != null)
            {
                // Treats the image as already being in the target format when its lowercased type
                // name starts with the extension or contains it from the second character. A
                // vector image with operations still gets options.
                if (imageTypeNameLow.StartsWith(ext) || imageTypeNameLow.IndexOf(ext) == 1)
                {
                    if (!hasVectorOperations)
                    {
                        return null;
                    }
                }
            }
        }

        ImageExportersRegistry.EnsureStandardImageExporters();
        if (!extensionToOptionsMap.TryGetValue(ext, out var options))
        {
            return null;
        }
        if (options.Count == 0)
        {
            return null;
        }
        if (!isImageFromDifferentNameSpace)
        {
            foreach (var e in options)
            {
                // Runs a second check by type name, using AreTypesEqual; a match again returns
                // null unless the vector image has operations.
                if (AreTypesEqual(e, imageType) && !hasVectorOperations)
                {
                    return null;
                }
            }
        }
        return options[0].Clone();
    }

    internal static void RegisterOptions(string extensions, ImageOptionsBase export, FileFormat format)
    {
        extensions = extensions.Trim().ToLower();
        if (string.IsNullOrEmpty(extensions))
        {
            throw new ArgumentException("Extensions cannot be null or empty", nameof(extensions));
        }
        if (export == null)
        {
            throw new ArgumentNullException(nameof(export));
        }
        if (!extensionFormatToOptionsMap.ContainsKey(format))
        {
            extensionFormatToOptionsMap[format] = export;
        }
        // For example, "jpg; jpeg" splits into the keys "jpg" and "jpeg", and a trailing separator
        // as in "png," also adds an empty key.
        var exts = extensions.Split(new[] { ',', ';' });
        foreach (string thisExt in exts)
        {
            string key = thisExt.Trim();
            if (extensionToOptionsMap.ContainsKey(key))
            {
                extensionToOptionsMap[key].Add(export);
            }
            else
            {
                var list = new List<ImageOptionsBase>(1);
                list.Add(export);
                extensionToOptionsMap[key] = list;
            }
        }
    }

    internal static ImageOptionsBase CreateOptionsFor(FileFormat[] fileFormats)
    {
        ImageExportersRegistry.EnsureStandardImageExporters();

        // Formats are tried in array order and the first registered one wins. An empty array, or
        // no match, ends in the ArgumentException below.
        for (var index = 0; index < fileFormats.Length; index++)
        {
            var fileFormat = fileFormats[index];
            if (extensionFormatToOptionsMap.TryGetValue(fileFormat, out var param))
            {
                return param.Clone();
            }
        }

        throw new ArgumentException("Cannot find any import options for specified file formats.", nameof(fileFormats));
    }

    private static bool AreTypesEqual(ImageOptionsBase option, Type type)
    {
        // Drops the last 5 characters of the image type name and the last 7 of the options type
        // name, so "PngImage" and "PngOptions" both reduce to "Png" and compare equal. Names no
        // longer than those lengths are compared whole.
        string ss = type.Name;
        if (ss.Length > 5)
        {
            ss = ss.Substring(0, ss.Length - 5);
        }

        string sss = option.GetType().Name;
        if (sss.Length > 7)
        {
            sss = sss.Substring(0, sss.Length - 7);
        }
        ExceptionHelper.NoOp(string.Format(StringDecoder.DecodeString(312537135), ss, sss));
        return ss.Equals(sss);
    }
}
