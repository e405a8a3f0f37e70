/*
 * Maps ImageFormatKey values to IPsdWriterSource objects in a dictionary filled once by the static
 * constructor, then resolves a key to its source, which creates an ImageDataReader. Unregistered
 * keys throw PsdImageException.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;

using System.Collections.Generic;

internal static class FormatRegistry2
{
    private static readonly Dictionary<ImageFormatKey, IPsdWriterSource> writerSources;

    static FormatRegistry2()
    {
        writerSources = new Dictionary<ImageFormatKey, IPsdWriterSource>();
        List<IPsdWriterSource> list;
        var generalResources = new ICompressionWriter[]
        {
            new RawCompressionProvider(),
            new CompressionReaderFactory()
        };

        // Twelve source types are created for each of the two compression objects, 24 sources in
        // all.
        list = new List<IPsdWriterSource>();
        foreach (var resource in generalResources)
        {
            list.Add(new iz(resource));
            list.Add(new ewn(resource));
            list.Add(new GrayscaleImageCreator(resource));
            list.Add(new GrayscaleImageHandler(resource));
            list.Add(new IndexedImageFactory(resource));
            list.Add(new RgbImageHandler2(resource));
            list.Add(new RgbFormatHandler(resource));
            list.Add(new Rgb32ImageBuilder(resource));
            list.Add(new blg(resource));
            list.Add(new CmykImageLoader(resource));
            list.Add(new LabPaletteBuilder(resource));
            list.Add(new LabModeLoader(resource));
        }

        // Keys come from each source's GetHeader(); a later source with an equal key overwrites an
        // earlier one, so on a clash the instance built on CompressionReaderFactory wins.
        foreach (var source in list)
        {
            writerSources[source.GetHeader()] = source;
        }
    }

    public static IPsdWriterSource GetFormat(ImageFormatKey key)
    {
        if (writerSources.ContainsKey(key))
        {
            return writerSources[key];
        }

        throw new PsdImageException("Passed layer loader doesn't exist.");
    }

    /// <summary>
    /// The source is resolved first, so an unknown key throws before CreateWriter runs.
    /// </summary>
    public static ImageDataReader LoadImage(ImageFormatKey key, StreamContainer stream, long offset, PsdHeader2 header, IColorPalette palette)
    {
        IPsdWriterSource source = GetFormat(key);
        return source.CreateWriter(stream, offset, header, palette);
    }
}
