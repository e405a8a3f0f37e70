/*
 * Moves icon pages between the ICO container layout and standalone images. ExtractIcoImages copies
 * each directory entry's byte range out of the shared stream, and ConvertDibToBitmap turns it into
 * a PNG image or into a BMP with a file header added and a transparency mask applied. When
 * writing, BMP output loses its 14-byte file header, gets a doubled height field and an appended
 * packed mask. UpdateEntryOffsets then places the entries one after another behind the directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Bmp;
using SelneNo.FileFormats.Ico;
using SelneNo.FileFormats.Png;
using SelneNo.ImageOptions;

/// <summary>
/// Ico page extensions.
/// </summary>
internal static partial class IconUtilities
{
    /// <summary>
    /// Gets the default load options.
    /// </summary>
    /// <returns>Default load options.</returns>
    private static LoadOptions GetDefaultLoadOptions()
    {
        // Each call builds a new options object, so the loads below never share mutable settings.
        var res = new LoadOptions {DisposeStream = true};
        res.SetRetainResource(true);
        return res;
    }

    /// <summary>
    /// Reads icon pages.
    /// </summary>
    /// <param name="icoImage">The ico image.</param>
    /// <returns>Pages are stored in the list.</returns>
    public static List<Image> ExtractIcoImages(IcoImage icoImage)
    {
        var res = new List<Image>();
        // An icon with no directory entries yields an empty list rather than an exception.
        if (icoImage.GetDirectoryEntries() == null)
        {
            return res;
        }

        var stream = icoImage.DataStreamContainer;
        foreach (BinaryHeader fileBlockInformation in icoImage.GetDirectoryEntries())
        {
            // In a 16-byte ICO directory entry, the data size sits at offset 8 and the file offset
            // of the page data at offset 12.
            int dataSize = fileBlockInformation.ReadIntOffset8();
            long dataOffset = fileBlockInformation.ReadIntOffset12();
            byte[] containerData;
            // The stream is shared, so the check, the Position change and the read happen under
            // one lock, which stops another reader from moving Position in between.
            lock (stream.SyncRoot())
            {
                // The bound is tested as dataOffset > Length - dataSize instead of adding the two
                // values. With Length 1000 and size 200, an offset of 900 fails because 900 > 800.
                if (dataSize < 0 || dataOffset < 0 || dataOffset > stream.Length - dataSize)
                {
                    throw new InvalidDataException("Icon directory entry points outside the file data.");
                }

                containerData = new byte[dataSize];
                stream.Position = dataOffset;
                stream.Read(containerData);
            }

            // Offset 6 of the entry is its bit count. A value of 0 there makes ConvertDibToBitmap
            // read the depth from the page header instead.
            Image page = ConvertDibToBitmap(containerData, fileBlockInformation.ReadShortOffset6());

            // assign this page
            res.Add(page);
        }

        return res;
    }

    /// <summary>
    /// Loads the page of icon file.
    /// </summary>
    /// <param name="iconPageData">The icon page data.</param>
    /// <param name="bitsPerPixel">The bits per pixel from the icon file header.
    /// If set to <c>0</c> - will obtain this parameter from the bitmap header of the page.</param>
    /// <returns>The icon page.</returns>
    public static Image ConvertDibToBitmap(byte[] iconPageData, int bitsPerPixel)
    {
        if (GuessFormat(iconPageData) == FileFormat.Png)
        {
            return Image.Load(new MemoryStream(iconPageData), GetDefaultLoadOptions());
        }

        // The DIB height field counts the colour image and the mask together, so it is halved and
        // written back. A stored 64 becomes 32 for a 32×32 page before the BMP loader sees it.
        int width = BitConverter.ToInt32(iconPageData, 4);
        int height = BitConverter.ToInt32(iconPageData, 8) / 2;
        BitConverter.GetBytes(height).CopyTo(iconPageData, 8);

        if (bitsPerPixel == 0)
        {
            bitsPerPixel = BitConverter.ToUInt16(iconPageData, 14);
        }
        // Depths up to 8 bits get a 2^bpp colour count (4 bpp gives 16), and deeper pages get 0.
        // The value fills the used and important colour fields at header offsets 32 and 36.
        var colorTableSize = BitConverter.GetBytes(
            bitsPerPixel <= 8 ? (int)Math.Pow(2, bitsPerPixel) : 0);

        colorTableSize.CopyTo(iconPageData, 32);
        colorTableSize.CopyTo(iconPageData, 36);

        // The mask size for width × height is subtracted, so only the header, palette and colour
        // pixels are copied behind the new file header.
        var dataSize = iconPageData.Length - BitPacker2.GetRowByteCount(width, height);
        var bmpHeader = ReadBmpHeader(dataSize, bitsPerPixel);
        var bmpData = new byte[bmpHeader.Length + iconPageData.Length];

        bmpHeader.CopyTo(bmpData, 0);
        Array.Copy(iconPageData, 0, bmpData, bmpHeader.Length, dataSize);

        BmpImage res = Image.Load(new MemoryStream(bmpData), GetDefaultLoadOptions()) as BmpImage;
        var mask = new TransparencyMask();
        mask.SetImageSize(new Size(width, height));
        mask.SetTransparencyMask(BitPacker2.UnpackBits(iconPageData, width, height));
        res.SetTransparencyMask(mask);

        return res;
    }

    /// <summary>
    /// Convert single page.
    /// </summary>
    /// <param name="inputImage">The input image.</param>
    /// <param name="options">The output options.</param>
    /// <param name="sourceRectangle">The source rectangle.</param>
    /// <returns>The converted image.</returns>
    public static MemoryStream SaveIconFrame(Image inputImage, IcoOptions options, Rectangle sourceRectangle)
    {
        MemoryStream stream = new MemoryStream();
        ImageOptionsBase imageOptionsBase = options.CreateExportOptions(inputImage);
        if (!sourceRectangle.Equals(inputImage.Bounds))
        {
            inputImage.Save(stream, imageOptionsBase, sourceRectangle);
        }
        else
        {
            inputImage.Save(stream, imageOptionsBase);
        }

        // In a saved BMP file the info-header height sits at byte 22 (14 + 8). It is overwritten
        // with twice the height, so a 16-row frame stores 32.
        if (options.Format == FileFormat.Bmp)
        {
            stream.Position = 22;
            stream.Write(BitConverter.GetBytes(sourceRectangle.Height * 2), 0, 4);
            var bytesOfInversedImage =
                BitPacker2.PackBitsFromInts((inputImage as RasterImage).LoadArgb32Pixels(sourceRectangle), sourceRectangle.Width, sourceRectangle.Height);
            stream.Position = stream.Length;
            stream.Write(bytesOfInversedImage, 0, bytesOfInversedImage.Length);
            // The returned copy starts at byte 14, which drops the BMP file header that ICO
            // entries do not carry. The full stream is disposed afterwards.
            using (stream)
            {
                return new MemoryStream(stream.ToArray(), 14,
                    (int)stream.Length - 14);
            }
        }
        return stream;
    }

    /// <summary>
    /// Converts single page.
    /// </summary>
    /// <param name="inputImage">The input image.</param>
    /// <param name="options">The output options.</param>
    /// <returns>The converted image.</returns>
    public static Image ConvertToIcoImage(Image inputImage, IcoOptions options)
    {
        byte[] bytesOfInversedImage = null;
        var isVector = inputImage is VectorImage;
        RasterImage rasterImageToSave;
        // Vector input is first rasterised into a PNG with alpha so that later steps always work
        // on a RasterImage.
        if (inputImage is VectorImage)
        {
            var pngStream = new MemoryStream();
            inputImage.Save(pngStream, new PngOptions { ColorType = PngColorType.TruecolorWithAlpha });
            pngStream.Position = 0;
            rasterImageToSave = Image.Load(pngStream, GetDefaultLoadOptions()) as RasterImage;
        }
        else
        {
            rasterImageToSave = inputImage as RasterImage;
        }

        // The mask bytes are packed from the pixels before saving, and they are applied to the
        // reloaded image further down.
        if (options.Format == FileFormat.Bmp)
        {
            bytesOfInversedImage = BitPacker2.PackBitsFromInts(
                rasterImageToSave.LoadArgb32Pixels(rasterImageToSave.Bounds),
                rasterImageToSave.Width, rasterImageToSave.Height);
        }

        var resultStream = new MemoryStream();
        ImageOptionsBase imageOptionsBase = options.CreateExportOptions(rasterImageToSave);
        rasterImageToSave.Save(resultStream, imageOptionsBase);
        // Only the raster created here from a vector is disposed; the caller's image is left
        // alone.
        if (isVector)
        {
            rasterImageToSave.Dispose();
        }
        resultStream.Position = 0;
        Image result = Image.Load(resultStream, GetDefaultLoadOptions());

        if (result is BmpImage)
        {
            var bitMapImage = result as BmpImage;
            var mask = new TransparencyMask();
            mask.SetImageSize(bitMapImage.Size);
            mask.SetTransparencyMask(BitPacker2.UnpackBits(bytesOfInversedImage, bitMapImage.Width, bitMapImage.Height));
            bitMapImage.SetTransparencyMask(mask);
        }

        return result;
    }

    /// <summary>
    /// Creates the and write headers.
    /// </summary>
    /// <param name="icoImage">The ico image.</param>
    /// <returns>Stream and header information.</returns>
    public static Dictionary<BinaryHeader, MemoryStream> SplitIconPages(IcoImage icoImage)
    {
        Image[] pages = icoImage.Pages;
        var res = new List<BinaryHeader>();

        var listOfConvertedImages = new List<MemoryStream>();
        // create byte arrays for all pages
        for (int i = 0; i < pages.Length; i++)
        {
            Image page = pages[i];
            MemoryStream stream = new MemoryStream();
            page.SetPreserveData(true);
            page.Save(stream);
            int size = (int)stream.Length;

            // For BMP pages the entry size drops the 14-byte file header and adds the mask size,
            // which matches the mask appended below. The copy then starts at 14, and offset 8 of
            // what remains, the DIB height, is set to twice the height.
            if (page is BmpImage)
            {
                var bmpImage = page as BmpImage;
                int fileHeaderSize = BitPacker2.GetRowByteCount(bmpImage.Width, bmpImage.Height);
                size = size - 14 + fileHeaderSize;
                var dataPixels = BitPacker2.PackBitsFromInts(
                    bmpImage.LoadArgb32Pixels(bmpImage.Bounds),
                    bmpImage.Width, bmpImage.Height);

                //add pixels
                stream.Position = stream.Length;
                stream.Write(dataPixels, 0, dataPixels.Length);
                using (stream)
                {
                    var newStream = new MemoryStream(stream.ToArray(), 14, size) { Position = 8 };
                    newStream.Write(BitConverter.GetBytes(bmpImage.Height * 2), 0, 4);
                    listOfConvertedImages.Add(newStream);
                }
            }
            else
            {
                listOfConvertedImages.Add(stream);
            }

            var paletteEntriesCount = page.Palette == null ? 0 : page.Palette.EntriesCount;
            var header = new BinaryHeader(page.Width, page.Height, paletteEntriesCount, page.BitsPerPixel);
            header.WriteIntOffset8(size);
            res.Add(header);
        }

        var result = new Dictionary<BinaryHeader, MemoryStream>();

        // assign elements converted into byte arrays in result dictionary
        for (int i = 0; i < listOfConvertedImages.Count; i++)
        {
            // Both lists gain one item per page in the same loop, so index i pairs each header
            // with its own data.
            result.Add(res[i], listOfConvertedImages[i]);
        }

        // set addresses
        UpdateEntryOffsets(result);
        return result;
    }

    /// <summary>
    /// Assigns the addresses for all data blocks.
    /// </summary>
    /// <param name="dataAndHeaderPairs">Data blocks and corresponding headers.</param>
    public static void UpdateEntryOffsets(Dictionary<BinaryHeader, MemoryStream> dataAndHeaderPairs)
    {
        if (dataAndHeaderPairs == null || dataAndHeaderPairs.Count == 0)
        {
            return;
        }

        var headers = new List<BinaryHeader>(dataAndHeaderPairs.Keys);
        var firstHeader = headers[0];
        // The first page starts after the 6-byte directory header and one 16-byte entry per page.
        // For 3 pages it starts at 54, and with sizes 100 and 200 the next pages start at 154 and
        // 354.
        firstHeader.WriteIntOffset12(6 + 16 * dataAndHeaderPairs.Count);
        int offset = firstHeader.ReadIntOffset12() + firstHeader.ReadIntOffset8();
        for (int i = 1; i < headers.Count; i++)
        {
            var headerOfPage = headers[i];
            headerOfPage.WriteIntOffset12(offset);
            offset += headerOfPage.ReadIntOffset8();
        }
    }

    /// <summary>
    /// Read bmp header.
    /// </summary>
    /// <param name="dataSize">Size of the data emdedd in bytes.</param>
    /// <param name="bitsPerPixel">The bit depth.</param>
    /// <returns>Modified Bmp Header (Icon Header)</returns>
    private static byte[] ReadBmpHeader(int dataSize, int bitsPerPixel)
    {
        using (var memoryStream = new MemoryStream(14))
        {
            using (var writer = new BinaryWriter(memoryStream))
            {
                // This builds the 14-byte BMP file header: the "BM" signature, file size 14 +
                // dataSize, a reserved zero, and the pixel offset. The offset is 54 (14 + 40) plus
                // 4 bytes per palette colour, so 8 bpp gives 1078.
                writer.Write((short)0x4D42);
                writer.Write(14 + dataSize);
                writer.Write(0);

                int bitMapHeaderOffset = bitsPerPixel <= 8 ? (int)Math.Pow(2, bitsPerPixel) * 4 : 0;

                writer.Write(54 + bitMapHeaderOffset);
                return memoryStream.ToArray();
            }
        }
    }
}
