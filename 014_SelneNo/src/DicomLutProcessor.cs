/*
 * Turns a raw pixel buffer into display values through one precomputed lookup table. GetPixelData
 * first settles a window width and centre, taken from the image info or derived from the pixels'
 * own minimum and maximum. BuildLookupTable runs each input from cthp() to cthq() through the
 * modality, window-level and VOI transforms in that order. Each pixel from ReadPixelValues is then
 * shifted by -cthp() and clamped into the table before lookup.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dicom;

internal sealed class DicomLutProcessor
{
    private readonly DicomImageInfo imageInfo;

    private readonly byte[] pixelBuffer;

    /// <summary>
    /// When true the buffer is read as 2-byte samples, signed or unsigned by PixelRepresentation;
    /// when false it is read as single bytes, so this flag also sets the sample width.
    /// </summary>
    private readonly bool isPixelDataSigned;

    public DicomLutProcessor(DicomImageInfo imageInfo, byte[] pixelBuffer, bool isPixelDataSigned = true)
    {
        this.imageInfo = imageInfo;
        this.pixelBuffer = pixelBuffer;
        this.isPixelDataSigned = isPixelDataSigned;
    }

    public int[] GetPixelData()
    {
        double wsrcWidth;
        double wsrcCentre;
        GetWindow(out wsrcWidth, out wsrcCentre);

        var lut = BuildLookupTable(imageInfo, wsrcWidth, wsrcCentre);
        var offset = -imageInfo.cthp();

        // One slot per sample: with 2-byte samples 1025 bytes give 512 values, and the odd last
        // byte is ignored, matching the loop bound in ReadPixelValues.
        var pixelData = new int[isPixelDataSigned ? pixelBuffer.Length / 2 : pixelBuffer.Length];
        var k = 0;

        foreach (var e in EnumeratePixelValues())
        {
            // Entry i was built from input cthp()+i, so with cthp() = -1024 a pixel of -1000 reads
            // entry 24; values outside the table clamp to its first or last entry.
            var ix = e + offset;
            if (ix < 0)
            {
                ix = 0;
            }
            else if (ix >= lut.Length)
            {
                ix = lut.Length - 1;
            }
            pixelData[k++] = lut[ix];
        }
        return pixelData;
    }

    private bool IsSignedPixelData()
    {
        return (imageInfo.PixelRepresentation == 1) && isPixelDataSigned;
    }

    private System.Collections.Generic.IEnumerable<int> EnumeratePixelValues()
    {
        return ReadPixelValues();
    }

    private static int[] BuildLookupTable(DicomImageInfo imageInfo, double wsrcWidth, double wsrcCentre)
    {
        var ossFilters = new List<IPixelTransform>
        {
            new ModalityLutTransform(imageInfo),
            new WindowLevelTransform(wsrcCentre, wsrcWidth), // Window Width and Centre (e.g. Contrast and Brightness)
            new VoiLutTransform(imageInfo),
        };

        const int ceil = 0x10000;
        var offset = imageInfo.cthp();
        var length = imageInfo.cthq();

        var lut = new int[ceil];
        var count = 0;
        // Inputs run from cthp() to cthq() inclusive, so 0..4095 fills 4096 entries; at most 65536
        // are filled, and if cthq() is below cthp() none are, leaving an all-zero table.
        for (var value = offset; value <= length && count < ceil; value++)
        {
            double ch = value;
            foreach (var f in ossFilters)
            {
                ch = f[ch];
            }
            lut[count++] = (int)ch;
        }

        // Fill the remainder of the lookup table with the last entry
        var lastEntry = count > 0 ? lut[count - 1] : 0;
        for (var index = count; index < ceil; index++)
        {
            lut[index] = lastEntry;
        }
        return lut;
    }

    private static byte[] ToByteTable(int[] lut)
    {
        var ret = new byte[lut.Length];
        for (var i = 0; i < lut.Length; i++)
        {
            // In the default unchecked context the cast keeps only the low 8 bits, so 300 becomes
            // 44.
            ret[i] = (byte)lut[i];
        }
        return ret;
    }

    private static void GetRange(IEnumerable<int> values, out int min, out int max)
    {
        // An empty sequence leaves min at int.MaxValue and max at int.MinValue.
        min = int.MaxValue;
        max = int.MinValue;
        foreach (var value in values)
        {
            var n = value;
            min = System.Math.Min(min, n);
            max = System.Math.Max(max, n);
        }
    }

    private System.Collections.Generic.IEnumerable<int> ReadPixelValues()
    {
        if (IsSignedPixelData())
        {
            // 2 bytes per item
            const int ep = 2;
            for (var j = 0; j + ep <= pixelBuffer.Length; j += ep)
            {
                yield return System.BitConverter.ToInt16(pixelBuffer, j);
            }
        }
        else if (isPixelDataSigned)
        {
            // 2 bytes per item
            const int ep = 2;
            for (var j = 0; j + ep <= pixelBuffer.Length; j += ep)
            {
                yield return System.BitConverter.ToUInt16(pixelBuffer, j);
            }
        }
        else
        {
            // 1 byte per item
            const int ep = 1;
            for (var j = 0; j < pixelBuffer.Length; j += ep)
            {
                yield return pixelBuffer[j];
            }
        }
    }

    private void GetWindow(out double wsrcWidth, out double wsrcCentre)
    {
        // Width and centre are replaced independently; a width under 0.001 in magnitude or a
        // centre at or below zero counts as unset.
        var badWsrcWidth = System.Math.Abs(imageInfo.WindowWidth) < 0.001;
        var badWsrcCentre = imageInfo.WindowCentre <= 0;

        if (!badWsrcWidth && !badWsrcCentre)
        {
            wsrcWidth = imageInfo.WindowWidth;
            wsrcCentre = imageInfo.WindowCentre;
        }
        else
        {
            GetRange(EnumeratePixelValues(), out var min, out var max);
            // Pixels spanning 0 to 4095 give width 4095 and centre 2047.5, the 2d divisor keeping
            // the half.
            wsrcWidth = badWsrcWidth ? max - min : imageInfo.WindowWidth;
            wsrcCentre = badWsrcCentre ? (max + min) / 2d : imageInfo.WindowCentre;
        }
    }
}
