/*
 * Turns pixel data into an encoded image on a ByteSink, either from one full-size Render call or
 * from tiles collected in buffer until the last tile arrives. EncodeImage decodes the data with
 * PixelDecoder2 into one buffer per component. WriteTiles then queues a frame header and the
 * component streams on a CommandQueue and executes it. The decoded buffers are disposed after
 * writing, and the tile buffer is disposed with the object.
 */
using System;
using System.Collections.Generic;

internal sealed partial class BitmapBlitter : ZenviNor.DisposableObject, IRenderOptions2
{
    private readonly ByteSink sink;
    private readonly SamplingInfo samplingInfo;
    private readonly ZenviNor.Rectangle bounds;
    private readonly CacheNode cache;
    /// <summary>
    /// Tile accumulation buffer, encoded by Render once the bottom-right tile has been copied and
    /// released in ReleaseManagedResources.
    /// </summary>
    private PixelBuffer8<byte> buffer;

    public BitmapBlitter(ByteSink sink, SamplingInfo samplingInfo, ZenviNor.Rectangle bounds, CacheNode cache)
    {
        this.sink = sink;
        this.samplingInfo = samplingInfo;
        this.bounds = bounds;
        this.cache = cache;
    }

    public static void WriteTiles(System.Collections.Generic.IList<byte>[] components, System.Int32[] offsets, ByteSink sink, SamplingInfo samplingInfo)
    {
        var queue = new CommandQueue(sink);
        queue.Enqueue(JpegMarkerSegment.CreateFrameHeader(samplingInfo.GetHorizontalSampling(), samplingInfo.GetVerticalSampling(), samplingInfo.GetMaxWidth(), samplingInfo.GetComponentCount(), samplingInfo.GetHorizontalFactors(), samplingInfo.GetVerticalFactors()));
        // A zero frame header value from samplingInfo queues each component as its own stream; any
        // other value queues all components in one call.
        if ((System.Int32)samplingInfo.GetFrameHeader() == 0)
        {
            for (var component = 0; component < samplingInfo.GetComponentCount(); component++)
            {
                queue.EnqueueStream(component, components[component], offsets[component], samplingInfo);
            }
        }
        else
        {
            queue.EnqueueStreams(components, offsets, samplingInfo);
        }

        queue.Execute();
    }

    public void Render(ZenviNor.Rectangle area, System.Byte[] data, ZenviNor.Point start, ZenviNor.Point end)
    {
        // An area equal to the full bounds is encoded at once, without touching the tile buffer.
        if (area == this.bounds)
        {
            this.EncodeImage(data);
        }
        else
        {
            this.CopyTile(data, area);
            // Encoding waits for the tile whose right and bottom edges match the bounds, so that
            // tile must come last; earlier tiles only fill the buffer.
            if ((area.Right == this.bounds.Right) && (area.Bottom == this.bounds.Bottom))
            {
                this.EncodeImage(this.buffer.GetData());
            }
        }
    }

    #region Overrides of DisposableObject

    protected override void ReleaseManagedResources()
    {
        if (this.buffer != null)
        {
            this.buffer.Dispose();
            this.buffer = null;
        }

        base.ReleaseManagedResources();
    }

    #endregion

    private void EncodeImage(System.Collections.Generic.IList<byte> data)
    {
        PixelDecoder2 decoder = new PixelDecoder2();
        decoder.SetCache(this.cache);
        PixelBuffer8<byte>[] buffers = decoder.Decode(data, 0, this.samplingInfo, this.bounds);
        System.Collections.Generic.IList<byte>[] components = new System.Collections.Generic.IList<byte>[buffers.Length];
        Int32 index;
        for (index = 0; index < buffers.Length; index++)
        {
            components[index] = buffers[index];
        }

        // All component offsets are zero because each decoded buffer starts at its own index 0.
        System.Int32[] offsets = new System.Int32[this.samplingInfo.GetComponentCount()];
        BitmapBlitter.WriteTiles(components, offsets, this.sink, this.samplingInfo);
        foreach (PixelBuffer8<byte> decoded in buffers)
        {
            ((System.IDisposable)decoded).Dispose();
        }
    }
}
