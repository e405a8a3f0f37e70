/*
 * Loads Encapsulated PostScript images and decodes a hex preview block into a black-and-white
 * raster. ParseImage rewinds the stream and hands it to ReadImage as EpsType.Encapsulated.
 * ReadEpsPreview takes one header line and, when that line opens a preview, reads the following
 * lines from the same reader and attaches the finished raster to the EpsImage.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Eps;
using SelneNo.FileFormats.Eps.Consts;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;
using SelneNo.Sources;

internal sealed class EpsImageLoader : EpsFormatHandler
{
    /// <summary>
    /// Gets file signature.
    /// </summary>
    /// 
    /// <returns>The file signature bytes.</returns>
    public override byte[] GetHeaderBytes()
    {
        return KeyValueLookup.SecondaryKeyBytes;
    }

    protected override EpsImage ParseImage(Stream epsStream)
    {
        Stream stream = epsStream;
        // Parsing starts at offset zero, whatever position the stream was left at.
        stream.Seek(0, SeekOrigin.Begin);

        var epsImage = ReadImage(epsStream, EpsType.Encapsulated);
        return epsImage;
    }

    public static void ReadEpsPreview(string line, StreamReader streamReader, EpsImage epsImage)
    {
        // Lines that do not open a preview are ignored, so callers can pass any header line
        // through.
        if (!line.StartsWith("%%BeginPreview:"))
            return;

        var parts = line.Replace("%%BeginPreview:", string.Empty)
            .Trim()
            .Split(' ');


        if (parts.Length < 4)
            throw new ArgumentException("Bad preview format" + line);

        var width = int.Parse(parts[0].Trim());
        var height = int.Parse(parts[1].Trim());
        var bitsPerSample = int.Parse(parts[2].Trim() );
        var numberOfLines = int.Parse(parts[3].Trim());

        if (width <= 0 || height <= 0 || bitsPerSample <= 0 || numberOfLines < 0)
            throw new ArgumentException("Bad preview format" + line);

        // Sizes are computed in long, so the product cannot overflow before the range check. For
        // 10 by 3 pixels at 1 bit, 30 bits round up to 4 bytes.
        var pixelCount = (long)width * height;
        var bitsNumber = pixelCount * bitsPerSample;

        if (pixelCount > int.MaxValue || bitsNumber / 8 >= int.MaxValue)
            throw new ArgumentException("Bad preview format" + line);


        var bytesNumber = (int)(bitsNumber / 8);

        if (bitsNumber % 8 > 0)
            bytesNumber++;

        var pxData = new byte[bytesNumber];

        var pxOffset = 0;
        int line2;
        int lineNumber = 0;

        while ((line = streamReader.ReadLine()) != "%%EndPreview")
        {
            if (line == null)
                throw new ArgumentException("Bad preview block");

            // Percent signs are removed so that only hex digit pairs remain. Bytes the data does
            // not supply stay zero and later decode as white.
            line = line.Replace("%", string.Empty).Trim();

            for (line2 = 0; line2 < line.Length; line2 += 2)
            {
                if (pxOffset >= pxData.Length)
                    throw new ArgumentException("Bad preview block");

                pxData[pxOffset++] = Convert.ToByte(line.Substring(line2, 2), 16);
            }

            lineNumber++;
        }

        if (lineNumber != numberOfLines)
            throw new ArgumentException("Bad preview block");

        var argb32Pixel = new int[width * height];

        var blackArgb = Color.Black.ToArgb();
        var whiteArgb = Color.White.ToArgb();
        var bitarray = new System.Collections.BitArray(pxData);

        // Samples are read from one continuous bit stream with no per-row padding. A set bit gives
        // black and a clear one gives white.
        for (int i = 0; i < (bitarray.Length / bitsPerSample) && i < argb32Pixel.Length; i++)
        {
            // The first, most significant bit of each sample decides; hex data is MSB first.
            var bit = i * bitsPerSample;
            // BitArray numbers bits from the low end of each byte, so the index is mirrored within
            // its byte: stream bit 9 maps to 8 | 6 = 14.
            argb32Pixel[i] = bitarray.Get((bit & ~7) | (7 - (bit & 7))) ? blackArgb : whiteArgb;
        }

        var image = Image.Create(new TiffOptions(TiffExpectedFormat.Default) { Source = new StreamSource() }, width, height) as RasterImage;

        image.SaveArgb32Pixels(image.Bounds, argb32Pixel);
        epsImage.SetPreview(image);
    }
}
