/*
 * Orders FileFormat values by a fixed rank table. For example, Compare(Ico, Jpeg) compares 0 with
 * 1 and returns a negative number, so Ico sorts first. Formats missing from the table rank as
 * int.MaxValue, so they sort after every listed one and compare equal to each other.
 */
using System.Collections.Generic;
using SelneNo;

internal sealed class FileFormatOrderComparer : IComparer<FileFormat>
{
    /// <summary>
    /// Ranks run from 0 to 31 with no gaps; changing a number moves that format in every sort that
    /// uses this comparer.
    /// </summary>
    private static readonly Dictionary<FileFormat, int> order = new Dictionary<FileFormat, int>
    {
        { FileFormat.Ico, 0 },
        { FileFormat.Jpeg, 1 },
        { FileFormat.Jpeg2000, 2 },
        { FileFormat.Bmp, 3 },
        { FileFormat.Gif, 4 },
        { FileFormat.Webp, 5 },
        { FileFormat.Djvu, 6 },
        { FileFormat.Apng, 7 },
        { FileFormat.Png, 8 },
        { FileFormat.Dng, 9 },
        { FileFormat.Tiff, 10 },
        { FileFormat.BigTiff, 11 },
        { FileFormat.Eps, 12 },
        { FileFormat.Wmf, 13 },
        { FileFormat.Wmz, 14 },
        { FileFormat.Emf, 15 },
        { FileFormat.Emz, 16 },
        { FileFormat.Svg, 17 },
        { FileFormat.Svgz, 18 },
        { FileFormat.Tga, 19 },
        { FileFormat.Cmx, 20 },
        { FileFormat.Cdr, 21 },
        { FileFormat.Dicom, 22 },
        { FileFormat.FOdg, 23 },
        { FileFormat.Odg, 24 },
        { FileFormat.Otg, 25 },
        { FileFormat.Pdf, 26 },
        { FileFormat.Psd, 27 },
        { FileFormat.Dxf, 28 },
        { FileFormat.Html5Canvas, 29 },
        { FileFormat.Unknown, 30 },
        { FileFormat.Custom, 31 }
    };

    public int Compare(FileFormat x, FileFormat y)
    {
        return GetOrder(x).CompareTo(GetOrder(y));
    }

    private int GetOrder(FileFormat format)
    {
        int value;
        if (!order.TryGetValue(format, out value))
        {
            // Unlisted formats, such as enum values added later, fall to the end instead of
            // throwing.
            return int.MaxValue;
        }

        return value;
    }
}
