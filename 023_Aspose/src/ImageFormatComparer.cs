/*
 * Orders ImageFormat2 values by a fixed rank table, for use with sorting calls that take an
 * IComparer.
 */
using System.Collections.Generic;

internal sealed class ImageFormatComparer : IComparer<ImageFormat2>
{
    public ImageFormatComparer()
    {
    }

    /// <summary>
    /// A lower rank sorts first, so Ico precedes every other format and Custom is last among the
    /// listed ones. Ranks are unique, so two distinct listed formats never compare equal.
    /// </summary>
    private static readonly Dictionary<ImageFormat2, int> formatOrder = new Dictionary<ImageFormat2, int>()
    {{
        ImageFormat2.Ico, 0
    }, {
        ImageFormat2.Jpeg, 1
    }, {
        ImageFormat2.Jpeg2000, 2
    }, {
        ImageFormat2.Bmp, 3
    }, {
        ImageFormat2.Gif, 4
    }, {
        ImageFormat2.Webp, 5
    }, {
        ImageFormat2.Djvu, 6
    }, {
        ImageFormat2.Apng, 7
    }, {
        ImageFormat2.Png, 8
    }, {
        ImageFormat2.Dng, 9
    }, {
        ImageFormat2.Tiff, 10
    }, {
        ImageFormat2.BigTiff, 11
    }, {
        ImageFormat2.Eps, 12
    }, {
        ImageFormat2.Wmf, 13
    }, {
        ImageFormat2.Wmz, 14
    }, {
        ImageFormat2.Emf, 15
    }, {
        ImageFormat2.Emz, 16
    }, {
        ImageFormat2.Svg, 17
    }, {
        ImageFormat2.Svgz, 18
    }, {
        ImageFormat2.Tga, 19
    }, {
        ImageFormat2.Cmx, 20
    }, {
        ImageFormat2.Cdr, 21
    }, {
        ImageFormat2.Dicom, 22
    }, {
        ImageFormat2.FOdg, 23
    }, {
        ImageFormat2.Odg, 24
    }, {
        ImageFormat2.Otg, 25
    }, {
        ImageFormat2.Pdf, 26
    }, {
        ImageFormat2.Psd, 27
    }, {
        ImageFormat2.Dxf, 28
    }, {
        ImageFormat2.Html5Canvas, 29
    }, {
        ImageFormat2.Unknown, 30
    }, {
        ImageFormat2.Custom, 31
    }};

    public int Compare(ImageFormat2 x, ImageFormat2 y)
    {
        // CompareTo is used rather than subtraction, so int.MaxValue ranks cannot overflow.
        return this.GetRank(x).CompareTo(this.GetRank(y));
    }

    private int GetRank(ImageFormat2 format)
    {
        int rank;
        if (!formatOrder.TryGetValue(format, out rank))
        {
            // Formats missing from the table get int.MaxValue, so they sort after all listed
            // formats and compare equal to each other.
            return int.MaxValue;
        }

        return rank;
    }
}
