/*
 * Fills a raster from a JpegStreamReader's data stream. It reads per-component byte buffers,
 * merges them into one pixel buffer, and records the layout from the scan header. Load rewinds the
 * stream to 0 before reading, so the result does not depend on where the stream was left.
 * MemoryMgr is handed to both the marker reader and the component merger, so it has to be assigned
 * before Load is called. Samples narrower than 8 bits are stretched to the full byte range after
 * the merge.
 */
using System.Collections.Generic;
using SelneNo;

internal sealed class RasterImage3 : RasterDataBase, IPixelSource
{
    private BufferedList<byte> pixelData;

    private int width;

    private int height;

    private int bitsPerPixel;

    private Size size;

    private BufferPool2 memoryMgr;

    public BufferedList<byte> GetPixelData() => this.pixelData;

    private void SetPixelData(BufferedList<byte> value) => this.pixelData = value;

    public int GetWidth() => this.width;

    private void SetWidth(int value) => this.width = value;

    public int GetHeight() => this.height;

    private void SetHeight(int value) => this.height = value;

    public int GetBitsPerPixel() => this.bitsPerPixel;

    private void SetBitsPerPixel(int value) => this.bitsPerPixel = value;

    public Size GetSize() => this.size;

    private void SetSize(Size value) => this.size = value;

    public BufferPool2 MemoryMgr { get => this.memoryMgr; set => this.memoryMgr = value; }

    public void Load(JpegStreamReader reader, Rectangle bounds)
    {
        StreamContainer stream = reader.dataStream;
        stream.Position = 0L;

        JpegLsMarkerReader markerReader = new JpegLsMarkerReader();
        // Reading is limited to these bounds. The merge below uses markerReader.GetBounds() rather
        // than the argument, so any bounds the reader settles on are the ones that apply.
        markerReader.SetBounds(bounds);
        markerReader.MemoryMgr = this.MemoryMgr;

        BufferedList<byte>[] components = markerReader.ReadComponents(stream);
        JpegLsScanHeader header = markerReader.GetCodingState();

        JpegLsComponentMerger merger = new JpegLsComponentMerger { MemoryMgr = this.MemoryMgr };
        bool ownsComponents;
        this.SetPixelData(merger.Merge(components, header, markerReader.GetBounds(), out ownsComponents));

        // The component buffers are released only when the merger reports ownsComponents.
        // Otherwise they are left for whatever holds them.
        if (ownsComponents)
        {
            foreach (BufferedList<byte> component in components)
            {
                component.Dispose();
            }
        }

        this.SetWidth(header.GetComponentCount());
        this.SetHeight(header.GetStride());
        // Any sample depth up to 8 bits is stored as 8 bits per pixel, and anything deeper as 16.
        this.SetBitsPerPixel(header.GetBitsPerSample() <= 8 ? 8 : 16);
        this.SetSize(header.GetBounds().Size);
        this.ScaleSamples(header.GetBitsPerSample());
    }

    private void ScaleSamples(int bitsPerSample)
    {
        // Rescales each sample from 0..2^bits-1 to 0..255 using integer math. With 4 bits the
        // maximum is 15, so 15 becomes 255 and 7 becomes 7*255/15 = 119. Depths of 8 or more are
        // left as they are.
        if (bitsPerSample < 8)
        {
            int maxValue = (1 << bitsPerSample) - 1;
            int targetMax = 255;
            IList<byte> samples = this.GetPixelData().GetInnerList();
            int count = samples.Count;

            for (int i = 0; i < count; i++)
            {
                samples[i] = (byte)(samples[i] * targetMax / maxValue);
            }
        }
    }
}
