using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

/// <summary>
/// Image decoder factory.
/// </summary>
[SuppressMessage("ReSharper", "InconsistentNaming", Justification = "System style.")]
internal static class ImageFormatRegistry
{
    /// <summary>
    /// List of registered codecs.
    /// </summary>
    private static readonly System.Collections.Generic.List<px> formats;

    /// <summary>
    /// Initializes static members of the <see cref="ImageFormatRegistry" /> class.
    /// </summary>
    static ImageFormatRegistry()
    {
        // Create list
        ImageFormatRegistry.formats = new System.Collections.Generic.List<px>();

        // Register codecs
        ImageFormatRegistry.formats.Add(new Lx());
        // Registration order matters: lookups scan from the end, so later entries win.
        ImageFormatRegistry.formats.Add(new Ax());
        ImageFormatRegistry.formats.Add(new AsciiPrefixReader());
        ImageFormatRegistry.formats.Add(new ix());
        ImageFormatRegistry.formats.Add(new FrameReader2());
    }

    /// <summary>
    /// Get full list of codecs.
    /// </summary>
    /// <returns>Sequence of all registered codecs.</returns>
    public static px[] GetAllFormats()
    {
        return ImageFormatRegistry.formats.ToArray();
    }

    /// <summary>
    /// Get decoder by name.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <returns>Decoder for such kind of file or null if not found.</returns>
    public static px FindFormatByName(string name)
    {
        px found = null;
        // Scanning backwards and stopping at the first match returns the latest matching entry, the
        // one with the highest index.
        for (int i = ImageFormatRegistry.formats.Count - 1; i >= 0; i--)
        {
            px px = ImageFormatRegistry.formats[i];
            if (px.GetType().Name == name)
            {
                found = px;
                break;
            }
        }

        // Return decoder
        return found;
    }

    /// <summary>
    /// Get suitable decoder.
    /// </summary>
    /// <param name="stream">Image input stream.</param>
    /// <returns>Decoder for such kind of file or null if not found.</returns>
    public static px DetectFormat(Stream stream)
    {
        px suitableDecoder = null;
        using (ByteSource reader = new ByteSource(stream))
        {
            for (int i = ImageFormatRegistry.formats.Count - 1; i >= 0; i--)
            {
                px px = ImageFormatRegistry.formats[i];
                // The source is rewound before each probe, so every decoder sees the data from the
                // beginning.
                reader.KziFv();
                if (px.pxiFd(reader))
                {
                    suitableDecoder = px;
                    break;
                }
            }

            // Rewound again so the caller can decode from the start.
            reader.KziFv();
        }

        // Return suitable decoder
        return suitableDecoder;
    }

    /// <summary>
    /// Decode fro specified stream.
    /// </summary>
    /// <param name="stream">Stream.</param>
    /// <param name="pages">Color palette.</param>
    /// <returns>Decompression result.</returns>
    public static IPage LoadFormatImage(Stream stream, ColorPalette3 pages)
    {
        IPage result = null;

        // Get suitable decoder
        px decoder = DetectFormat(stream);
        if (decoder != null)
        {
            // Decode
            using (ByteSource reader = new ByteSource(stream))
            {
                // A new source is opened on the same stream after detection has rewound it.
                result = decoder.pxiFd(reader, pages);
            }
        }

        // Done
        return result;
    }

    /// <summary>
    /// Register new decoder.
    /// </summary>
    /// <param name="toAdd">New decoder.</param>
    public static void RegisterFormat(px toAdd)
    {
        // Check parameter
        if (toAdd == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405864930));
        }

        // Add decoder
        ImageFormatRegistry.formats.Add(toAdd);
    }

    /// <summary>
    /// Remove existing decoder.
    /// </summary>
    /// <param name="toRemove">Decoder to be removed.</param>
    public static void UnregisterFormat(px toRemove)
    {
        // Check parameter
        if (toRemove == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405864923));
        }

        // Remove decoder
        ImageFormatRegistry.formats.Remove(toRemove);
    }
}
