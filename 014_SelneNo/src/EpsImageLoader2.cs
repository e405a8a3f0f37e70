using SelneNo;
using SelneNo.FileFormats.Eps;
using SelneNo.FileFormats.Eps.Consts;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;
using SelneNo.Sources;
using System;
using System.IO;

/// <summary>
/// Loader for binary EPS. It is matched by signature and read from the stream start.
/// </summary>
internal sealed class EpsImageLoader2 : EpsLoader
{
    public EpsImageLoader2()
        : base()
    {
    }

    public override byte[] GetSignature()
    {
        return PrefixTable.EpsBinarySignature;
    }

    protected override EpsImage ReadImage(System.IO.Stream stream)
    {
        // Rewinds first, since the signature check may already have moved the stream position.
        stream.Seek(0, SeekOrigin.Begin);
        return EpsLoader.Load(stream, EpsType.Binary);
    }

    /// <summary>
    /// Loads image data from specified stream containing raster data 
    /// defined in image data section as text.
    /// </summary>
    /// <param name="imageData">Comment which use as section start marker.</param>
    public static void ReadInlineImage(string imageData, StreamReader stream, EpsImage epsImage)
    {
        if (!imageData.StartsWith(StringTable.GetString(1522680647)))
        {
            return;
        }

        // Header parameters are width, height, bits per sample and line count, separated by single
        // spaces.
        string[] parameters = imageData.Replace(StringTable.GetString(1522680647), string.Empty).Trim().Split(' ');
        if (parameters.Length < 4)
        {
            throw new ArgumentException("Can't load header section of EPS image: " + imageData);
        }

        int width = int.Parse(parameters[0].Trim());
        int height = int.Parse(parameters[1].Trim());
        int bits = int.Parse(parameters[2].Trim());
        int lines = int.Parse(parameters[3].Trim());

        // Width times height must fit in an int because the pixel array below is sized that way.
        if (width <= 0 || height <= 0 || bits <= 0 || (long)width * height > int.MaxValue)
        {
            throw new ArgumentException("Can't load header section of EPS image: " + imageData);
        }

        // Bytes are rounded up. For example, 1 bit over 3x3 gives 9 bits, which needs 2 bytes.
        long totalPointsCount = (long)bits * height * width;
        long arraySize = totalPointsCount / 8;
        if (totalPointsCount % 8 > 0)
        {
            arraySize++;
        }

        if (arraySize > int.MaxValue)
        {
            throw new ArgumentException("Can't load header section of EPS image: " + imageData);
        }

        byte[] rawData = new byte[arraySize];
        int counter = 0;

        int rowCount = 0;
        // Reads hex lines until the end marker line. A null from end of stream also stops the
        // loop.
        while ((imageData = stream.ReadLine()) != null && imageData != StringTable.GetString(1522680483))
        {
            imageData = imageData.Replace(StringTable.GetString(1522929370), string.Empty).Trim();
            for (int i = 0; i < imageData.Length; i += 2)
            {
                if (counter >= rawData.Length)
                {
                    throw new ArgumentException("Image data size is invalid.");
                }

                // Each pair of hex digits gives one byte. Data beyond the computed size throws.
                rawData[counter++] = Convert.ToByte(imageData.Substring(i, 2), 16);
            }
            rowCount++;
        }

        // The number of data lines read must equal the declared line count.
        if (rowCount != lines)
            throw new ArgumentException("Lines count is invalid.");

        int[] res = new int[width * height];
        int blackColor = Color.Black.ToArgb();
        int whiteColor = Color.White.ToArgb();

        System.Collections.BitArray array = new System.Collections.BitArray(rawData);
        // The pixel index is bounded by length/bits. Each pixel takes the most significant bit of
        // its sample, read MSB-first within each byte, and maps to black when set.
        for (int i = 0; i < array.Length / bits && i < res.Length; i++)
        {
            int k = i * bits;
            res[i] = array[(k & ~7) + 7 - (k & 7)] ? blackColor : whiteColor;
        }

        RasterImage image = Image.Create(new TiffOptions(TiffExpectedFormat.Default) { Source = new StreamSource() }, width, height) as RasterImage;
        image.SaveArgb32Pixels(image.Bounds, res);
        epsImage.Include(image);
    }
}
