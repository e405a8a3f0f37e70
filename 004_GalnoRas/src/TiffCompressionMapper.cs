using System.Collections.Generic;
using GalnoRas.Conversion.Options.Convert;

/// <summary>
/// Copies the TIFF compression chosen in ImageQuavaLioptions onto the settings of four different
/// rendering libraries. Each overload builds a fresh lookup from None, Ccitt3, Ccitt4 and Rle to
/// the target library's equivalent, and any other requested value falls back to that library's LZW
/// setting. The overloads differ only in the target types and in the enum member names.
/// </summary>
internal static class TiffCompressionMapper
{
    public static void ApplyTiffCompression(global::Aspose.Diagram.Saving.ImageSaveOptions options, QuavaLioptions quavaLioptions)
    {
        // The dictionary is rebuilt on every call; for example, Compression = Ccitt4 yields
        // TiffCompression.Ccitt4, while any value not among the four keys yields
        // TiffCompression.Lzw.
        Dictionary<TiffCompressionMethods, global::Aspose.Diagram.Saving.TiffCompression> dictionary = new Dictionary<TiffCompressionMethods, global::Aspose.Diagram.Saving.TiffCompression>();
        dictionary.Add(TiffCompressionMethods.None, global::Aspose.Diagram.Saving.TiffCompression.None);
        dictionary.Add(TiffCompressionMethods.Ccitt3, global::Aspose.Diagram.Saving.TiffCompression.Ccitt3);
        dictionary.Add(TiffCompressionMethods.Ccitt4, global::Aspose.Diagram.Saving.TiffCompression.Ccitt4);
        // Only these four values are keys; any other value TiffCompressionMethods defines ends at
        // the Lzw default below.
        dictionary.Add(TiffCompressionMethods.Rle, global::Aspose.Diagram.Saving.TiffCompression.Rle);
        // quavaLioptions must be an ImageQuavaLioptions with TiffOptions set. Otherwise the cast
        // or the member access throws before anything is assigned.
        options.TiffCompression = (dictionary.ContainsKey(((ImageQuavaLioptions)quavaLioptions).TiffOptions.Compression)) ? dictionary[((ImageQuavaLioptions)quavaLioptions).TiffOptions.Compression] : global::Aspose.Diagram.Saving.TiffCompression.Lzw;
    }

    /// <summary>
    /// Same mapping for the PribeVik save options, whose enum names match the Aspose.Diagram ones
    /// member for member.
    /// </summary>
    public static void ApplyTiffCompression(global::PribeVik.Saving.ImageSaveOptions options, QuavaLioptions quavaLioptions)
    {
        Dictionary<TiffCompressionMethods, global::PribeVik.Saving.TiffCompression> dictionary = new Dictionary<TiffCompressionMethods, global::PribeVik.Saving.TiffCompression>();
        dictionary.Add(TiffCompressionMethods.None, global::PribeVik.Saving.TiffCompression.None);
        dictionary.Add(TiffCompressionMethods.Ccitt3, global::PribeVik.Saving.TiffCompression.Ccitt3);
        dictionary.Add(TiffCompressionMethods.Ccitt4, global::PribeVik.Saving.TiffCompression.Ccitt4);
        dictionary.Add(TiffCompressionMethods.Rle, global::PribeVik.Saving.TiffCompression.Rle);
        options.TiffCompression = (dictionary.ContainsKey(((ImageQuavaLioptions)quavaLioptions).TiffOptions.Compression)) ? dictionary[((ImageQuavaLioptions)quavaLioptions).TiffOptions.Compression] : global::PribeVik.Saving.TiffCompression.Lzw;
    }

    /// <summary>
    /// Aspose.Cells gives its members a Compression prefix and upper-case CCITT, so the keys map to
    /// CompressionNone, CompressionCCITT3, CompressionCCITT4 and CompressionRle, and the fallback
    /// is CompressionLZW.
    /// </summary>
    public static void ApplyTiffCompression(global::Aspose.Cells.Rendering.ImageOrPrintOptions options, QuavaLioptions quavaLioptions)
    {
        Dictionary<TiffCompressionMethods, global::Aspose.Cells.Rendering.TiffCompression> dictionary = new Dictionary<TiffCompressionMethods, global::Aspose.Cells.Rendering.TiffCompression>();
        dictionary.Add(TiffCompressionMethods.None, global::Aspose.Cells.Rendering.TiffCompression.CompressionNone);
        dictionary.Add(TiffCompressionMethods.Ccitt3, global::Aspose.Cells.Rendering.TiffCompression.CompressionCCITT3);
        dictionary.Add(TiffCompressionMethods.Ccitt4, global::Aspose.Cells.Rendering.TiffCompression.CompressionCCITT4);
        dictionary.Add(TiffCompressionMethods.Rle, global::Aspose.Cells.Rendering.TiffCompression.CompressionRle);
        options.TiffCompression = (dictionary.ContainsKey(((ImageQuavaLioptions)quavaLioptions).TiffOptions.Compression)) ? dictionary[((ImageQuavaLioptions)quavaLioptions).TiffOptions.Compression] : global::Aspose.Cells.Rendering.TiffCompression.CompressionLZW;
    }

    /// <summary>
    /// This overload writes to TiffSettings.Compression, a CompressionType, instead of an options
    /// object's TiffCompression property; the fallback for unmapped values is CompressionType.LZW.
    /// </summary>
    public static void ApplyTiffCompression(global::DraneZo.Devices.TiffSettings settings, QuavaLioptions quavaLioptions)
    {
        Dictionary<TiffCompressionMethods, global::DraneZo.Devices.CompressionType> dictionary = new Dictionary<TiffCompressionMethods, global::DraneZo.Devices.CompressionType>();
        dictionary.Add(TiffCompressionMethods.None, global::DraneZo.Devices.CompressionType.None);
        dictionary.Add(TiffCompressionMethods.Ccitt3, global::DraneZo.Devices.CompressionType.CCITT3);
        dictionary.Add(TiffCompressionMethods.Ccitt4, global::DraneZo.Devices.CompressionType.CCITT4);
        dictionary.Add(TiffCompressionMethods.Rle, global::DraneZo.Devices.CompressionType.RLE);
        // Rle maps to RLE here; the member names are upper-case, unlike the other libraries, but
        // the mapping is the same.
        settings.Compression = (dictionary.ContainsKey(((ImageQuavaLioptions)quavaLioptions).TiffOptions.Compression)) ? dictionary[((ImageQuavaLioptions)quavaLioptions).TiffOptions.Compression] : global::DraneZo.Devices.CompressionType.LZW;
    }
}
