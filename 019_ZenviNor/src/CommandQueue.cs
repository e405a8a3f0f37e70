/*
 * Collects raster segments and writes them to one sink, in the order they were added, when Execute
 * runs. Execute does not clear the list. Both scan methods share scanCount, so scans are numbered
 * 1, 2, 3 across both.
 */
using System.Collections.Generic;

internal sealed class CommandQueue
{
    private readonly ByteSink sink;
    private readonly List<RasterBase> segments;
    private int scanCount;

    public CommandQueue(ByteSink sink)
    {
        this.sink = sink;
        segments = new List<RasterBase>();
    }

    public void Execute()
    {
        for (int i = 0; i < segments.Count; i++)
        {
            segments[i].WriteTo(sink);
        }
    }

    public void Enqueue(RasterBase command)
    {
        segments.Add(command);
    }

    public void EnqueueStream(int colourIndex, IList<byte> data, int bitsCount, SamplingInfo header)
    {
        // The order is: an extension header, only when a scan table exists, then the scan header,
        // then the data writer.
        if (header.GetScanTable() != null)
        {
            Enqueue(JpegMarkerSegment.CreateExtensionHeader(header.GetScanTable()));
        }
        scanCount++;
        // A frame header of 0 writes one component per scan; any other value uses the header's
        // component count.
        int count = (header.GetFrameHeader() == 0 ? 1 : header.GetComponentCount());
        Enqueue(JpegMarkerSegment.CreateScanHeader(scanCount, count, header.GetSampleDepth(), header.GetFrameHeader()));
        Enqueue(new SegmentWriter(colourIndex, data, bitsCount, header));
    }

    public void EnqueueStreams(IList<byte>[] p, int[] colors, SamplingInfo header)
    {
        if (header.GetScanTable() != null)
        {
            Enqueue(JpegMarkerSegment.CreateExtensionHeader(header.GetScanTable()));
        }
        scanCount++;
        int count = (header.GetFrameHeader() == 0 ? 1 : header.GetComponentCount());
        Enqueue(JpegMarkerSegment.CreateScanHeader(scanCount, count, header.GetSampleDepth(), header.GetFrameHeader()));
        Enqueue(new SegmentWriter3(p, colors, header));
    }
}
