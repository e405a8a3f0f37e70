/*
 * Maps raw DICOM pixel values to display values by windowing. RenderPixels first picks a window
 * centre and width, either from the image info or from the actual pixel range. It then builds a
 * lookup table over the min-to-max pixel value range by passing each value through rescale, window
 * scaling and grayscale lookup in turn. Finally it decodes the pixel buffer and maps each value
 * through that table. Pixels are decoded as 16-bit values when isModalityLutNeeded is set and as
 * single bytes otherwise.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Dicom;

internal sealed class DicomWindowedPixels
{
    private readonly SelneNo.FileFormats.Dicom.DicomImageInfo info;
    private readonly byte[] pixelData;
    /// <summary>
    /// When true, the buffer holds two bytes per pixel. When false, it holds one byte per pixel and
    /// values are never treated as signed.
    /// </summary>
    private readonly bool isModalityLutNeeded;

    public DicomWindowedPixels(SelneNo.FileFormats.Dicom.DicomImageInfo info, byte[] pixelData, bool isModalityLutNeeded = true)
    {
        this.info = info;
        this.pixelData = pixelData;
        this.isModalityLutNeeded = isModalityLutNeeded;
    }

    /// <summary>
    /// Signed 16-bit decoding applies only when PixelRepresentation is 1 and the buffer holds
    /// two-byte pixels.
    /// </summary>
    private bool IsSigned()
    {
        if (this.info.PixelRepresentation == 1)
        {
            return this.isModalityLutNeeded;
        }

        return false;
    }

    private System.Collections.Generic.IEnumerable<int> GetPixelValues()
    {
        return this.EnumeratePixels();
    }

    public int[] RenderPixels()
    {
        this.GetWindow(out double windowCentre, out double windowWidth);

        int[] lut = BuildLookupTable(this.info, windowCentre, windowWidth);
        // The table is indexed from the minimum pixel value, so each raw value is shifted by its
        // negation. For example, with a minimum of -1024, raw value -1000 maps to index 24.
        int offset = -this.info.GetMinPixelValue();
        // Two-byte pixels give Length / 2 entries. For example, a 5-byte buffer gives 2 entries,
        // and EnumeratePixels also skips the odd trailing byte.
        int size = this.isModalityLutNeeded ? this.pixelData.Length / 2 : this.pixelData.Length;
        int[] pixels = new int[size];
        
        int i = 0;
        foreach (int rawPixel in this.GetPixelValues())
        {
            long index = (long)rawPixel + offset;
            // Values outside the table are clamped to its first or last entry instead of throwing.
            if (index < 0)
            {
                index = 0;
            }
            else if (index >= lut.Length)
            {
                index = lut.Length - 1;
            }

            pixels[i++] = lut[index];
        }

        return pixels;
    }

    private static int[] BuildLookupTable(SelneNo.FileFormats.Dicom.DicomImageInfo info, double windowCentre, double windowWidth)
    {
        // Order matters because each transform receives the previous one's output: rescale runs
        // first, then windowing, then the grayscale lookup.
        List<ClampedValueBase> transforms = new List<ClampedValueBase>
        {
            new RescaleConverter(info),
            new RangeScaler(windowCentre, windowWidth),
            new DicomGrayscaleLookup(info)
        };

        int start = info.GetMinPixelValue();
        int finish = info.GetMaxPixelValue();
        // The table is capped at 65536 entries. A wider min-max range is cut off, and the pixels
        // beyond it clamp to the final entry in RenderPixels.
        const int count = 65536;
        int[] outputLut = new int[count];

        int index = 0;
        for (int i = start; i <= finish && index < count; i++)
        {
            double t = i;

            foreach (ClampedValueBase transform in transforms)
            {
                t = transform[t];
            }

            // The int cast truncates the transformed double toward zero.
            outputLut[index++] = (int)t;
        }

        // Entries past the computed range repeat the last computed value, or 0 when the range was
        // empty because the maximum was below the minimum.
        int lastValue = index > 0 ? outputLut[index - 1] : 0;
        for (int i = index; i < outputLut.Length; i++)
        {
            outputLut[i] = lastValue;
        }

        return outputLut;
    }

    /// <summary>
    /// Scans the sequence once. On empty input, minVal stays int.MaxValue and maxVal stays
    /// int.MinValue.
    /// </summary>
    private static void GetRange(System.Collections.Generic.IEnumerable<int> input, out int minVal, out int maxVal)
    {
        minVal = int.MaxValue;
        maxVal = int.MinValue;

        foreach (int i in input)
        {
            minVal = Math.Min(minVal, i);
            maxVal = Math.Max(maxVal, i);
        }
    }

    private IEnumerable<int> EnumeratePixels()
    {
        // Two-byte pixels advance by 2 and are read with BitConverter, which uses the machine's
        // byte order. In one-byte mode every byte is a pixel.
        int step = this.isModalityLutNeeded ? 2 : 1;
        if (this.IsSigned())
        {
            for (int i = 0; i + 1 < this.pixelData.Length; i += step)
            {
                yield return BitConverter.ToInt16(this.pixelData, i);
            }
        }
        else if (this.isModalityLutNeeded)
        {
            for (int i = 0; i + 1 < this.pixelData.Length; i += step)
            {
                yield return BitConverter.ToUInt16(this.pixelData, i);
            }
        }
        else
        {
            for (int i = 0; i < this.pixelData.Length; i += step)
            {
                yield return this.pixelData[i];
            }
        }
    }

    /// <summary>
    /// Uses the stored window only when its width is at least 0.001 in magnitude and its centre is
    /// positive. Otherwise it enumerates all pixels and derives the missing part from their range.
    /// For example, values from 100 to 900 give a width of 800 and a centre of 500.
    /// </summary>
    private void GetWindow(out double windowCentre, out double windowWidth)
    {
        var isWindowExists = Math.Abs(this.info.WindowWidth) >= 0.001;
        var isLinearTransformNotUsed = this.info.WindowCentre > 0;

        if (isWindowExists && isLinearTransformNotUsed)
        {
            windowCentre = this.info.WindowCentre;
            windowWidth = this.info.WindowWidth;
            return;
        }

        int minValue, maxValue;
        GetRange(this.GetPixelValues(), out minValue, out maxValue);

        windowWidth = isWindowExists ? this.info.WindowWidth : maxValue - minValue;
        windowCentre = isLinearTransformNotUsed
            ? this.info.WindowCentre
            : (minValue + maxValue) / 2d;
    }
}
