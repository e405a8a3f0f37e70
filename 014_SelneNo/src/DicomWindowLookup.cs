using SelneNo.FileFormats.Dicom;
using System;
using System.Collections.Generic;

/// <summary>
/// Maps DICOM pixel data to display values through a window lookup table.
/// </summary>
internal sealed class DicomWindowLookup
{
    /// <summary>
    /// Stores an information about DICOM image.
    /// </summary>
    private readonly DicomImageInfo info;
    /// <summary>
    /// Stores a pixel data.
    /// </summary>
    private readonly byte[] pixelData;

    /// <summary>
    /// Creates a new instance of <see cref="DicomWindowLookup"/> class.
    /// </summary>
    /// <param name="info"><see cref="DicomImageInfo"/></param>
    /// <param name="pixelData">a pixel data</param>
    public DicomWindowLookup(DicomImageInfo info, byte[] pixelData)
    {
        this.info = info;
        this.pixelData = pixelData;
    }

    /// <summary>
    /// Gets a value indicating whether the <see cref="DicomImageInfo.PixelRepresentation"/> equals to <c>1</c> or not.
    /// </summary>
    private bool GetApplyAbs => info.PixelRepresentation == 1;

    /// <summary>
    /// Maps every pixel to its windowed lookup value and returns the result.
    /// </summary>
    /// <returns>windowed pixel values</returns>
    public int[] ComputeWindowedPixels()
    {
        var windowCenter = info.WindowCentre;
        var windowWidth = info.WindowWidth;

        // Widths below 0.001 count as missing and are derived from the pixel range, which also
        // avoids a divide-by-zero-sized window.
        var isWindowWidthZero = Math.Abs(windowWidth) < 0.001;
        var isWindowCenterZero = windowCenter == 0;

        // The sequence is lazy, so it is walked once for min/max and again for mapping; each walk
        // re-reads pixelData.
        var pixels = GetEnumerable();
        if (isWindowWidthZero || isWindowCenterZero)
        {
            FindPixelsMinMaxValues(pixels, out int minValue, out int maxValue);
            if (isWindowWidthZero)
            {
                // Example: pixels spanning 100..3100 give a width of 3000.
                windowWidth = maxValue - minValue;
            }

            if (isWindowCenterZero)
            {
                // Example: pixels spanning 100..3100 give a centre of 1600.0.
                windowCenter = (minValue + maxValue) / 2d;
            }
        }

        // The table is indexed by pixel value minus the pixel data offset, so entry 0 belongs to
        // the offset value.
        var indexes = ModifyLut(info, windowCenter, windowWidth);

        var pixelValueChange = -info.GetPixelDataOffset();

        // One output value per two input bytes; a trailing odd byte is never read and leaves no
        // entry.
        var data = new int[pixelData.Length / 2];
        var index = 0;

        foreach (var pixel in pixels)
        {
            // Widened to long so adding the negated offset cannot overflow int.
            var pixelIndex = (long)pixel + pixelValueChange;
            if (pixelIndex < 0)
            {
                // Values outside the table are clamped to its first or last entry instead of
                // throwing.
                pixelIndex = 0;
            }
            else if (pixelIndex >= indexes.Length)
            {
                pixelIndex = indexes.Length - 1;
            }

            data[index++] = indexes[pixelIndex];
        }

        return data;
    }

    /// <summary>
    /// Builds a lookup table that maps pixel values to windowed values.
    /// </summary>
    /// <param name="info"><see cref="DicomImageInfo"/></param>
    /// <param name="windowCenter">a window center</param>
    /// <param name="windowWidth">a window width</param>
    /// <returns>Lut index shift for a pixel data</returns>
    private static int[] ModifyLut(DicomImageInfo info, double windowCenter, double windowWidth)
    {
        // Order matters: rescale first, then window the rescaled value, then apply the output
        // offset.
        var sequenceList = new List<IValueTransform>()
        {
            new RescaleTransform(info),
            new WindowTransform(windowCenter, windowWidth),
            new OffsetTransform(info)
        };

        var minValue = info.GetPixelDataOffset();
        var maxValue = info.GetPixelRangeEndValue();

        // The table has 65536 entries regardless of the range, so a range wider than 16 bits is
        // truncated.
        var indices = new int[ushort.MaxValue + 1];
        var i = 0;
        for (long value = minValue; value <= maxValue && i < indices.Length; value++)
        {
            var transformationResult = (double)value;
            foreach (var transformation in sequenceList)
            {
                transformationResult = transformation[transformationResult];
            }

            indices[i++] = (int)transformationResult;
        }

        // Entries past the range repeat the last computed value; with an empty range every entry
        // is 0.
        var lastIndex = i > 0 ? indices[i - 1] : 0;
        for (int j = i; j < indices.Length; j++)
        {
            indices[j] = lastIndex;
        }

        return indices;
    }

    /// <summary>
    /// Delivers an enumerable of 16-bit signed integers from a pixel data.
    /// </summary>
    /// <param name="pixels">a pixels collection</param>
    private static IEnumerable<int> GetEnumerable(byte[] pixels)
    {
        for (int i = 0; i + 1 < pixels.Length; i += 2)
        {
            // Little-endian on common platforms; the value is sign-extended when yielded as int.
            var pixel = (short)BitConverter.ToInt16(pixels, i);
            yield return pixel;
        }
    }

    /// <summary>
    /// Delivers an enumerable for a pixel data.
    /// </summary>
    /// <returns>an enumerable of signed or unsigned 16-bit values</returns>
    private IEnumerable<int> GetEnumerable()
    {
        // PixelRepresentation 1 reads samples as signed, anything else as unsigned.
        return GetApplyAbs ? GetEnumerable(pixelData) : GetEnumerableUInt16(pixelData);
    }

    static IEnumerable<int> GetEnumerableUInt16(byte[] data)
    {
        for (int i = 0; i + 1 < data.Length; i += 2)
        {
            var pixel = (ushort)BitConverter.ToUInt16(data, i);
            yield return pixel;
        }
    }

    /// <summary>
    /// Finds a minimum value and a maximum value fo pixel's collection.
    /// </summary>
    /// <param name="pixels">a collection of pixels</param>
    /// <param name="minValue">a minimum pixel's value</param>
    /// <param name="maxValue">a maximum pixel's value</param>
    private static void FindPixelsMinMaxValues(IEnumerable<int> pixels, out int minValue, out int maxValue)
    {
        // With no pixels these sentinels are returned unchanged, so the derived width and centre
        // become extreme values.
        minValue = Int32.MaxValue;
        maxValue = Int32.MinValue;

        foreach (var pixel in pixels)
        {
            var canSetMinValue = minValue > pixel;
            if (canSetMinValue)
            {
                minValue = pixel;
            }

            var canSetMaxValue = maxValue < pixel;
            if (canSetMaxValue)
            {
                maxValue = pixel;
            }
        }
    }
}
