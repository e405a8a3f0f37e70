/*
 * Converts between ICO page payloads and images. On reading, ExtractIcoImages copies each entry's
 * bytes from the shared stream. LoadIcoPage then loads PNG payloads directly, or rebuilds a BMP
 * file around a headerless bitmap and attaches its packed transparency mask. On writing, BMP pages
 * lose the 14-byte file header, get a doubled height field and have a packed mask appended.
 * AdjustOffsets then lays the pages out after the ICO header and directory.
 */
using SelneNo;
using SelneNo.FileFormats.Ico;
using SelneNo.FileFormats.Bmp;
using SelneNo.ImageOptions;
using System.IO;
using SelneNo.FileFormats.Png;
using SelneNo.FileFormats.Jpeg;
using System.Collections.Generic;

internal static class IcoImageConverter
{
    /// <summary>
    /// Each load gets a new options object; the MemoryStreams passed to Image.Load in this class
    /// are not disposed locally and depend on DisposeStream being set here.
    /// </summary>
    private static LoadOptions CreateLoadOptions()
    {
        var options = new LoadOptions
        {
            DisposeStream = true
        };
        options.doso(true);
        return options;
    }

    public static System.Collections.Generic.List<SelneNo.Image> ExtractIcoImages(SelneNo.FileFormats.Ico.IcoImage icoImage)
    {
        var images = new System.Collections.Generic.List<Image>();
        if (icoImage.GetPendingEntries() == null)
            return images;

        var container = icoImage.DataStreamContainer;
        foreach (RecordHeader4 entry in icoImage.GetPendingEntries())
        {
            var data = new byte[entry.GetPayloadSize()];
            // The container is shared, so the seek and the read happen together under its SyncRoot
            // lock; without the lock another reader could move Position between the two calls.
            lock (container.SyncRoot)
            {
                container.Position = entry.GetPayloadOffset();
                container.Read(data);
            }

            // The entry's GetOriginY value is passed as the bit count; a zero makes LoadIcoPage
            // read the bit count from the payload instead.
            var image = LoadIcoPage(data, entry.GetOriginY());
            images.Add(image);
        }

        return images;
    }

    /// <summary>
    /// Rewrites the height and color-count fields of data in place. The data must hold at least
    /// eight bytes for the signature check.
    /// </summary>
    public static Image LoadIcoPage(byte[] data, int bitCount)
    {
        int pixelDataLength;
        if (DetectFormat(data) == FileFormat.Png)
            return Image.Load(new MemoryStream(data), CreateLoadOptions());

        // ICO bitmaps store the height of the image plus its mask, so a 32×32 icon stores 64; the
        // halved value is written back into the header.
        int width = System.BitConverter.ToInt32(data, 4), height = System.BitConverter.ToInt32(data, 8) / 2;
        System.BitConverter.GetBytes(height).CopyTo(data, 8);
        if (bitCount == 0)
            bitCount = System.BitConverter.ToUInt16(data, 14);

        // Gives 2^bitCount palette entries for 8 bits or fewer and 0 above that, so bitCount 4
        // gives 16; the count fills both color-count fields, at offsets 32 and 36.
        var colorCount = System.BitConverter.GetBytes(bitCount <= 8 ? (int)System.Math.Pow(2, bitCount) : 0);
        colorCount.CopyTo(data, 32);
        colorCount.CopyTo(data, 36);
        var maskSize = BitPacker.GetPackedSize(width, height);
        // The new array has room for all of data, but only pixelDataLength bytes are copied, so
        // the tail where the mask was stays zero.
        pixelDataLength = data.Length - maskSize;
        var fileHeader = BuildFileHeader(pixelDataLength, bitCount);
        var bitmap = new byte[fileHeader.Length + data.Length];
        fileHeader.CopyTo(bitmap, 0);
        System.Array.Copy(data, 0, bitmap, fileHeader.Length, pixelDataLength);
        var bmpImage = Image.Load(new MemoryStream(bitmap), CreateLoadOptions()) as BmpImage;
        var mask = new TransparencyMask();
        mask.SetImageSize(new Size(width, height));
        mask.SetMask(BitPacker.UnpackRows(data, width, height));
        bmpImage.dkes(mask);

        return bmpImage;
    }

    public static System.IO.MemoryStream SaveIconToStream(Image image, SelneNo.ImageOptions.IcoOptions options, Rectangle bounds)
    {
        var stream = new MemoryStream();
        var saveOptions = options.CreateSaveOptions(image);
        if (!bounds.Equals(image.Bounds))
            image.Save(stream, saveOptions, bounds);
        else
            image.Save(stream, saveOptions);

        if (options.Format == FileFormat.Bmp)
        {
            // Offset 22 is the height field (the 14-byte file header plus 8). Icon bitmaps store
            // twice the height there to cover the mask appended next.
            stream.Position = 22;
            stream.Write(System.BitConverter.GetBytes(bounds.Height * 2), 0, 4);
            var mask = BitPacker.PackArgbRows((image as RasterImage).LoadArgb32Pixels(bounds), bounds.Width, bounds.Height);
            stream.Position = stream.Length;
            stream.Write(mask, 0, mask.Length);

            // Returns a stream over a copy of the bytes from offset 14 onward, which drops the
            // file header; the original stream is disposed.
            using (stream)
                return new MemoryStream(stream.ToArray(), 14, (int) stream.Length - 14);
        }

        return stream;
    }

    public static Image ConvertToIcoImage(SelneNo.Image image, SelneNo.ImageOptions.IcoOptions options)
    {
        var isVector = image is VectorImage;
        SelneNo.RasterImage raster;
        SelneNo.FileFormats.Bmp.BmpImage bmpImage;

        // Vector images are rasterized through an in-memory PNG with alpha, so there are pixels to
        // save and to build the mask from.
        if (image is VectorImage)
        {
            var pngStream = new System.IO.MemoryStream();
            image.Save(pngStream, new SelneNo.ImageOptions.PngOptions { ColorType = SelneNo.FileFormats.Png.PngColorType.TruecolorWithAlpha });
            pngStream.Position = 0;
            raster = Image.Load(pngStream, CreateLoadOptions()) as RasterImage;
        }
        else
            raster = image as RasterImage;

        byte[] mask = null;
        if (options.Format == FileFormat.Bmp)
            mask = BitPacker.PackArgbRows(raster.LoadArgb32Pixels(raster.Bounds), raster.Width, raster.Height);

        var stream = new MemoryStream();
        var saveOptions = options.CreateSaveOptions(raster);
        raster.Save(stream, saveOptions);
        // Only a raster created here is disposed; a raster the caller passed in stays open.
        if (isVector)
            raster.Dispose();

        stream.Position = 0;
        var result = Image.Load(stream, CreateLoadOptions());
        if (result is BmpImage)
        {
            bmpImage = result as BmpImage;
            var transparency = new TransparencyMask();
            transparency.SetImageSize(bmpImage.Size);
            transparency.SetMask(BitPacker.UnpackRows(mask, bmpImage.Width, bmpImage.Height));
            bmpImage.dkes(transparency);
        }

        return result;
    }

    public static System.Collections.Generic.Dictionary<RecordHeader4, System.IO.MemoryStream> SplitIcoPages(SelneNo.FileFormats.Ico.IcoImage icoImage)
    {
        var pages = icoImage.Pages;
        var entries = new System.Collections.Generic.List<RecordHeader4>();
        var streams = new System.Collections.Generic.List<System.IO.MemoryStream>();
        for (int index = 0; index < pages.Length; index++)
        {
            var page = pages[index];
            var pageStream = new MemoryStream();
            page.djxu(true);
            page.Save(pageStream);
            int size = (int)pageStream.Length;
            if (page is BmpImage)
            {
                var bmpImage = (BmpImage)page;
                var maskSize = BitPacker.GetPackedSize(bmpImage.Width, bmpImage.Height);
                // The entry size drops the 14-byte file header and adds the mask, so a 1000-byte
                // saved BMP with a 128-byte mask gives 1114.
                size = size - 14 + maskSize;
                var mask = BitPacker.PackArgbRows(bmpImage.LoadArgb32Pixels(bmpImage.Bounds), bmpImage.Width, bmpImage.Height);
                pageStream.Position = pageStream.Length;
                pageStream.Write(mask, 0, mask.Length);

                using (pageStream)
                {
                    var entryStream = new MemoryStream(pageStream.ToArray(), 14, size);
                    // With the file header gone, the height field sits at offset 8, matching
                    // offset 22 in SaveIconToStream.
                    entryStream.Position = 8;
                    entryStream.Write(System.BitConverter.GetBytes(bmpImage.Height * 2), 0, 4);
                    streams.Add(entryStream);
                }
            }
            else
                streams.Add(pageStream);


            var colorCount = page.Palette == null ? 0 : page.Palette.EntriesCount;
            RecordHeader4 entry = new RecordHeader4(page.Width, page.Height, colorCount, page.BitsPerPixel);
            entry.SetPayloadSize(size);
            entries.Add(entry);
        }

        var result = new System.Collections.Generic.Dictionary<RecordHeader4, System.IO.MemoryStream>();
        for (int i = 0; i < streams.Count; i++)
            result.Add(entries[i], streams[i]);

        AdjustOffsets(result);
        return result;
    }

    public static void AdjustOffsets(System.Collections.Generic.Dictionary<RecordHeader4, System.IO.MemoryStream> pages)
    {
        if (pages == null || pages.Count == 0)
            return;

        var entries = new System.Collections.Generic.List<RecordHeader4>(pages.Keys);
        var first = entries[0];
        // The first payload starts after the 6-byte ICO header and one 16-byte directory entry per
        // page, and each later payload follows the one before it. Three pages of 1000, 2000 and
        // 500 bytes start at 54, 1054 and 3054, in the order the dictionary yields its keys.
        first.SetPayloadOffset(6 + 16 * pages.Count);
        int offset = first.GetPayloadOffset() + first.GetPayloadSize();
        for (int i = 1; i < entries.Count; i++)
        {
            var entry = entries[i];
            entry.SetPayloadOffset(offset);
            offset += entry.GetPayloadSize();
        }
    }

    private static SelneNo.FileFormat DetectFormat(byte[] data)
    {
        // This is the standard 8-byte PNG signature; any mismatch is treated as BMP.
        var signature = new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 };
        var isPng = true;
        for (int i = 0; i < signature.Length; i++)
        {
            if (data[i] != signature[i])
            {
                isPng = false;
                break;
            }
        }

        if (!isPng)
            return SelneNo.FileFormat.Bmp;

        return SelneNo.FileFormat.Png;
    }

    private static byte[] BuildFileHeader(int pixelDataLength, int bitCount)
    {
        using (var stream = new MemoryStream(14))
        using (var writer = new System.IO.BinaryWriter(stream))
        {
            writer.Write((ushort)19778); // BM
            writer.Write(14 + pixelDataLength);
            writer.Write(0);
            int paletteSize = bitCount <= 8 ? (int)System.Math.Pow(2, bitCount) * 4 : 0;
            // The pixel data offset covers the 14-byte file header, the 40-byte info header and 4
            // bytes per palette entry: bitCount 8 gives 54 + 1024 = 1078, and above 8 there is no
            // palette.
            writer.Write(54 + paletteSize);
            return stream.ToArray();
        }
    }
}
