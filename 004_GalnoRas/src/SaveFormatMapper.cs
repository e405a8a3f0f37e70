using System.Drawing.Imaging;
using DraneZo.Devices;

/// <summary>
/// Maps FormatKind2 to each library's image format. Every method tests Bmp and Png and treats any
/// other value as JPEG.
/// </summary>
internal static class SaveFormatMapper
{
    internal static ZenbeMex.SaveFormat ToWordsFormat(FormatKind2 kind)
    {
        bool flag = kind == FormatKind2.Bmp;
        ZenbeMex.SaveFormat result;
        if (flag)
        {
            result = ZenbeMex.SaveFormat.Bmp;
        }
        else
        {
            bool flag2 = kind == FormatKind2.Png;
            if (flag2)
            {
                result = ZenbeMex.SaveFormat.Png;
            }
            else
            {
                // Any kind other than Bmp or Png ends up here, not only Jpeg.
                result = ZenbeMex.SaveFormat.Jpeg;
            }
        }
        return result;
    }

    internal static Aspose.Note.SaveFormat ToNotesFormat(FormatKind2 kind)
    {
        bool flag = kind == FormatKind2.Bmp;
        Aspose.Note.SaveFormat result;
        if (flag)
        {
            result = Aspose.Note.SaveFormat.Bmp;
        }
        else
        {
            bool flag2 = kind == FormatKind2.Png;
            if (flag2)
            {
                result = Aspose.Note.SaveFormat.Png;
            }
            else
            {
                // Aspose.Note names its JPEG value Jpg.
                result = Aspose.Note.SaveFormat.Jpg;
            }
        }
        return result;
    }

    internal static Aspose.Diagram.SaveFileFormat ToDiagramFormat(FormatKind2 kind)
    {
        bool flag = kind == FormatKind2.Bmp;
        Aspose.Diagram.SaveFileFormat result;
        if (flag)
        {
            result = Aspose.Diagram.SaveFileFormat.Bmp;
        }
        else
        {
            bool flag2 = kind == FormatKind2.Png;
            if (flag2)
            {
                result = Aspose.Diagram.SaveFileFormat.Png;
            }
            else
            {
                result = Aspose.Diagram.SaveFileFormat.Jpeg;
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the shared System.Drawing ImageFormat instances, so the results can be compared with
    /// other ImageFormat values.
    /// </summary>
    internal static ImageFormat ToBitmapFormat(FormatKind2 kind)
    {
        bool flag = kind == FormatKind2.Bmp;
        ImageFormat result;
        if (flag)
        {
            result = ImageFormat.Bmp;
        }
        else
        {
            bool flag2 = kind == FormatKind2.Png;
            if (flag2)
            {
                result = ImageFormat.Png;
            }
            else
            {
                result = ImageFormat.Jpeg;
            }
        }
        return result;
    }

    internal static Aspose.Cells.Drawing.ImageType ToCellsImageType(FormatKind2 kind)
    {
        bool flag = kind == FormatKind2.Bmp;
        Aspose.Cells.Drawing.ImageType result;
        if (flag)
        {
            result = Aspose.Cells.Drawing.ImageType.Bmp;
        }
        else
        {
            bool flag2 = kind == FormatKind2.Png;
            if (flag2)
            {
                result = Aspose.Cells.Drawing.ImageType.Png;
            }
            else
            {
                result = Aspose.Cells.Drawing.ImageType.Jpeg;
            }
        }
        return result;
    }

    /// <summary>
    /// Creates a PDF rasterising device with the given pixel size and resolution. It falls back to
    /// JPEG in the same way as the mappings above.
    /// </summary>
    internal static ImageDevice CreateImageDevice(FormatKind2 kind, int width, int height, Resolution resolution)
    {
        bool flag = kind == FormatKind2.Bmp;
        ImageDevice result;
        if (flag)
        {
            result = new BmpDevice(width, height, resolution);
        }
        else
        {
            bool flag2 = kind == FormatKind2.Png;
            if (flag2)
            {
                result = new PngDevice(width, height, resolution);
            }
            else
            {
                result = new JpegDevice(width, height, resolution);
            }
        }
        return result;
    }

    /// <summary>
    /// True only for underlying values 58 through 63 inclusive. Renumbering DocumentFormat changes
    /// the result.
    /// </summary>
    internal static bool IsSpecialKey(DocumentFormat format)
    {
        return (int)format >= 58 && (int)format <= 63;
    }
}
