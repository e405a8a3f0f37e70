/*
 * Decodes a rectangle of image data into one byte buffer. Decode reads per-channel tiled buffers
 * from the reader's stream container, merges them with the header and bounds, records the bit
 * depth, then stretches samples narrower than 8 bits to 0..255. Set Options before calling Decode,
 * because Decode copies it to both the data reader and the merger.
 */
using System;

using Aspose.PSD;

internal sealed class BitmapLoader : ImageDescriptorBase, IInfoHolder
{
    private TiledBuffer<byte> pixelData;
    private int bitDepth;
    private BlockKind options;

    public BitmapLoader()
    {
        
    }

    
    public TiledBuffer<byte> GetPixelData()
    {
        return pixelData;
    }

    
    public int GetBitDepth()
    {
        return bitDepth;
    }

    private void SetBitDepth(int value)
    {
        this.bitDepth = value;
    }

    public BlockKind Options
    {
        get
        {
            return this.options;
        }

        set
        {
            this.options = value;
        }
    }

    
    public void Decode(JpegStreamReader reader, Rectangle rect)
    {
        BitmapDataReader dataReader;
        StreamContainer container = reader.streamContainer;
        // Rewinds the shared container so channel reading starts at offset 0, wherever earlier
        // readers left it.
        container.Position = 0;
        dataReader = new BitmapDataReader();
        dataReader.SetBounds(rect);
        dataReader.Options = this.Options;
        TiledBuffer<byte>[] channels = dataReader.ReadChannels(container);
        // The channel buffers are disposed whether merging and scaling succeed or throw; only the
        // merged pixelData is kept.
        try
        {
            RecordSubtype merger = new RecordSubtype();
            merger.Options = this.Options;
            this.pixelData = merger.Merge(channels, dataReader.GetHeader(), dataReader.GetBounds());
            this.SetBitDepth(dataReader.GetHeader().GetBitDepth());
            this.ScaleToByteRange(dataReader.GetHeader().GetBitsPerChannel());
        }
        finally
        {
            foreach (IDisposable disposable in channels)
            {
                disposable.Dispose();
            }
        }
    }

    /// <summary>
    /// Maps each sample from 0..2^bits-1 onto 0..255 with integer arithmetic. For 4 bits, 15
    /// becomes 255 and 7 becomes 7*255/15 = 119. Samples of 8 bits or more are left as they are.
    /// </summary>
    private void ScaleToByteRange(int bitsPerChannel)
    {
        if (bitsPerChannel < 8)
        {
            var maxValue = (1 << bitsPerChannel) - 1;
            var byteMax = 0xFF;
            var list = this.pixelData.GetBackingList();
            var count = list.Count;
            for (var i = 0; i < count; i++)
            {
                list[i] = (byte)(list[i] * byteMax / maxValue);
            }
        }
    }
}
