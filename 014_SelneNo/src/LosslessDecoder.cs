/*
 * Loads a rectangle of decoded JPEG pixel data into the raw data loader. LoadRawData reads the
 * markers for the region. It then either hands the decoder's backing array to the loader in one
 * call or, when the requested pixel format differs or there is no backing array, converts each
 * buffer chunk through a PixelRowExtractor built by SliceBltSourceData.
 */
using System;
using SelneNo;

internal sealed class LosslessDecoder : RawDataLoaderBase<JpegDecoder>
{
    public override void LoadRawData(Rectangle rectangle)
    {
        // The long product avoids int overflow; with a positive limit, 50000 by 50000 pixels at 4
        // bytes is 10,000,000,000 and throws before any decoding.
        if ((ArrayUtils.GetAllocationLimit() > 0) && ((long)rectangle.Width * rectangle.Height * 4 > ArrayUtils.GetAllocationLimit()))
        {
            throw new System.OutOfMemoryException();
        }

        JpegDecoder specific = this.image;
        PixelDataFormat parentFactoryData = specific.GetRawDataSettings().PixelDataFormat;
        // Without explicit settings, the requested format falls back to the image's own format,
        // which makes formatsEqual true.
        var pixelDataFormat = this.rawDataSettings?.PixelDataFormat ?? parentFactoryData;
        bool formatsEqual = PixelFormatComparer.ArePixelFormatsEqual(parentFactoryData, pixelDataFormat);

        // Data with more than three channels, wider than 8 bits and needing conversion, is decoded
        // on a shallow clone marked transparent, so the shared decoder's flag is left unchanged.
        if (!formatsEqual && (parentFactoryData.ChannelsCount > 3) && (parentFactoryData.ChannelBits[0] > 8))
        {
            specific = (JpegDecoder)specific.CloneShallow();
            specific.SetIsTransparent(true);
        }

        JpegDecodeState rowsOrStripsInfo = specific.GetPalette();
        // The reader is reset before ReadMarkers so every load reads from the same starting point.
        rowsOrStripsInfo.RawDataReader.Reset();
        specific.ReadMarkers(rowsOrStripsInfo.RawDataReader, rectangle);

        BufferedList<byte> source = specific.GetDataBuffer();
        int componentsCount = rowsOrStripsInfo.JpegFrame.ComponentInfos.Length;

        if (!formatsEqual || source.GetBackingArray() == null)
        {
            ProcessWithByteArray(source, componentsCount, rectangle, rectangle);
        }
        else
        {
            Rectangle bufferRectangle = source.BufferRect;
            bufferRectangle.Offset(rectangle.Location);
            // The buffer width counts bytes, so it is divided down to pixels: 300 bytes with 3
            // components of 1 byte each give 100.
            bufferRectangle.Width = bufferRectangle.Width / componentsCount / rowsOrStripsInfo.JpegFrame.BytesPerSample;

            this.rawDataLoader.Process(bufferRectangle, source.GetBackingArray(), bufferRectangle.Location, bufferRectangle.GetEndPoint());
        }

        // Releases whichever decoder was used, the clone or the original.
        specific.Release();
    }

    private void ProcessWithByteArray(BufferedList<byte> bd, int componentsCount, Rectangle rectangle, Rectangle destRectangle)
    {
        PixelRowExtractor extractor = this.SliceBltSourceData(rectangle, destRectangle);
        foreach (ImageTile<byte> itemsRectangle in bd.EnumerateChunks(true))
        {
            // Chunk bounds are relative to the requested rectangle, so its top-left corner is
            // added, and the byte width is divided by the component count.
            var firstRowRectangle = new Rectangle(
                rectangle.Left + itemsRectangle.bounds.Left,
                rectangle.Top + itemsRectangle.bounds.Top,
                itemsRectangle.bounds.Width / componentsCount,
                itemsRectangle.bounds.Height);

            byte[] dataToBlt = extractor.ExtractPixels(itemsRectangle.data, firstRowRectangle);
            this.rawDataLoader.Process(firstRowRectangle, dataToBlt, firstRowRectangle.Location, new Point(firstRowRectangle.Right, firstRowRectangle.Bottom));
        }
    }

    private PixelRowExtractor SliceBltSourceData(Rectangle rowRect, Rectangle rectangle)
    {
        PixelDataFormat pixelDataFormat = this.image.GetRawDataSettings().PixelDataFormat;
        var parentFactoryData = this.rawDataSettings?.PixelDataFormat ?? pixelDataFormat;
        // Cloned so the image's own format array is not altered.
        int[] channelBits = (int[])pixelDataFormat.ChannelBits.Clone();

        int mOffset;
        // This tests this.image, not the clone, so it is the repeated format condition that
        // selects 8 bits for converted data.
        if (this.image.GetIsTransparent() || (!PixelFormatComparer.ArePixelFormatsEqual(pixelDataFormat, parentFactoryData) && (pixelDataFormat.ChannelsCount > 3) && (channelBits[0] > 8)))
        {
            mOffset = 8;
        }
        else
        {
            mOffset = channelBits[0];
            // Every channel gets the same width: a first channel of 12 bits gives 16 for all
            // channels, and 8 or fewer gives 8.
            mOffset = ((mOffset <= 8) ? 8 : 16);
        }

        for (int i = 0; i < channelBits.Length; i++)
        {
            channelBits[i] = mOffset;
        }

        pixelDataFormat = new PixelDataFormat(channelBits, pixelDataFormat.PixelFormat, pixelDataFormat.Caption, false);

        return this.CreatePixelReader(pixelDataFormat, parentFactoryData, rowRect, rectangle, rectangle.Width);
    }
}
