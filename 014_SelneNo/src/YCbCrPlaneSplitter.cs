/*
 * Splits a rectangle of ARGB pixels into three byte planes (luma, blue difference and red
 * difference) and returns them in that order as fragments for the base writer. ToYCbCr converts
 * each pixel on its own, and the results go to the same index in every plane.
 */
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;

/// <summary>
/// Writes image pixels as separate Y, Cb and Cr planes.
/// </summary>
internal sealed class YCbCrPlaneSplitter : FragmentedImageWriter
{
    public YCbCrPlaneSplitter(Stream stream, RasterImage image, DicomOptions options)
        : base(stream, image, options)
    {
    }

    protected override List<byte[]> BuildFragments(Rectangle rectangle)
    {
        int[] pixels = this.GetArgb32Pixels(rectangle);
        // Each plane holds one byte per pixel of the rectangle.
        int count = rectangle.Width * rectangle.Height;
        byte[] lumaPlane = new byte[count];
        byte[] blueDifferencePlane = new byte[count];
        byte[] redDifferencePlane = new byte[count];
        for (int index = 0; index < pixels.Length; index++)
        {
            byte luma, blueDifference, redDifference;
            ToYCbCr(pixels[index], out luma, out blueDifference, out redDifference);
            lumaPlane[index] = luma;
            blueDifferencePlane[index] = blueDifference;
            redDifferencePlane[index] = redDifference;
        }

        return new List<byte[]> { lumaPlane, blueDifferencePlane, redDifferencePlane };
    }

    private static void ToYCbCr(int argb, out byte luma, out byte blueDifference, out byte redDifference)
    {
        // The byte casts keep the low eight bits of each shift, so alpha is ignored.
        byte red = (byte)(argb >> 16);
        byte green = (byte)(argb >> 8);
        byte blue = (byte)argb;
        // The casts truncate. Pure red (255, 0, 0) gives luma 76.245, stored as 76; blue
        // difference 84.98, stored as 84; and red difference 255.5, stored as 255.
        luma = (byte)(0.299 * red + 0.587 * green + 0.114 * blue);
        blueDifference = (byte)(-0.1687 * red - 0.3313 * green + 0.5 * blue + 128d);
        redDifference = (byte)(0.5 * red - 0.4187 * green - 0.0813 * blue + 128d);
    }
}
