/*
 * Decodes compressed raw channel data for a fixed rectangle, either in one call or from pieces.
 * Process decodes at once when the requested rectangle equals the loader's bounds. Otherwise each
 * piece goes to bgup, and decoding of the accumulated fullData starts when a piece ends at the
 * bounds' right and bottom edges. DecodeChannels splits the raw bytes into per-channel buffers and
 * passes them to DecodeTiles. DecodeTiles queues a frame header and the channel blocks on a
 * RenderQueue and executes it. Releasing the loader disposes fullData.
 */
using System.Collections.Generic;

/// <summary>
/// Partial raw data loader which decodes compressed raw data in blocks
/// </summary>
internal sealed partial class TiffTileLoader3 : SelneNo.DisposableObject, IBoundedRawDataLoader, SelneNo.IPartialRawDataLoader
{
    private readonly BigEndianStreamWriter options;
    private readonly JpegLsScanHeader info;
    private readonly SelneNo.Rectangle bounds;
    private readonly BufferPool2 memoryManager;
    /// <summary>
    /// Full data
    /// </summary>
    private BufferedList<byte> fullData;

    /// <summary>
    /// The channels rectangle becomes the fixed bounds that GetRawBounds reports and that Process
    /// compares against.
    /// </summary>
    public TiffTileLoader3(BigEndianStreamWriter options, JpegLsScanHeader info, SelneNo.Rectangle channelsRectangle, BufferPool2 memoryManager)
    {
        this.options = options;
        this.info = info;
        bounds = channelsRectangle;
        this.memoryManager = memoryManager;
    }

    public SelneNo.Rectangle GetRawBounds()
    {
        return bounds;
    }

    public static void DecodeTiles(IList<byte>[] channelsBytes, int[] allocatedSizes, BigEndianStreamWriter options, JpegLsScanHeader bmp)
    {
        var dataPresenter = new RenderQueue(options);
        dataPresenter.Enqueue(RenderFactory.CreateFrameHeader(bmp.GetWidth(), bmp.GetHeight(), bmp.GetBitsPerSample(), bmp.GetComponentCount(), bmp.GetSampleValues(), bmp.GetReferenceValues()));
        // With interleave mode 0, each component is queued as its own block with its own buffer
        // and size. Any other mode passes all buffers in one call.
        if (bmp.GetInterleaveMode() == 0)
        {
            for (var channelIndex = 0; channelIndex < bmp.GetComponentCount(); channelIndex++)
            {
                dataPresenter.AddIndexedBlock(channelIndex, channelsBytes[channelIndex], allocatedSizes[channelIndex], bmp);
            }
        } 
        else
        {
            dataPresenter.AddIndexedBlocks(channelsBytes, allocatedSizes, bmp);
        }
        // Execute runs only after the header and every block are queued.
        dataPresenter.Execute();
    }

    public void Process(SelneNo.Rectangle channelsRectangle, byte[] data, SelneNo.Point location, SelneNo.Point stride, SelneNo.LoadOptions loadSettings)
    {
        // The load settings are not used; the call goes straight to the four-argument overload.
        Process(channelsRectangle, data, location, stride);
    }

    public void Process(SelneNo.Rectangle channelsRectangle, byte[] data, SelneNo.Point location, SelneNo.Point stride)
    {
        if (channelsRectangle == bounds)
        {
            // full data. Use original code
            DecodeChannels(data);
        }
        else
        {
            bgup(data, channelsRectangle);
            // Only the piece reaching the bottom-right corner triggers decoding, so the pieces are
            // expected to arrive with that one last.
            if (channelsRectangle.Right == bounds.Right && channelsRectangle.Bottom == bounds.Bottom)
            {
                // add pixels to full data array and process it by original code
                DecodeChannels(fullData.GetInnerList());
            }
        }
    }

    protected override void ReleaseManagedResources()
    {
        if (fullData != null)
        {
            fullData.Dispose();
            // Nulling the field makes a second release skip the dispose.
            fullData = null;
        }

        base.ReleaseManagedResources();
    }

    private void DecodeChannels(IList<byte> rawData)
    {
        // split data into buffers for each channel
        var decBuffers = new BufferAllocator2() { MemoryMgr = memoryManager }.arrk(rawData, 0, info, bounds);
        var array2 = decBuffers;
        // The buffers are copied into an IList<byte> array because DecodeTiles takes that type.
        var bufferList = new IList<byte>[array2.Length];
        for (var i = 0; i < array2.Length; i++)
        {
            bufferList[i] = array2[i];
        }

        // allocated size on each channel
        var arrayAllocatedSizes = new int[info.GetComponentCount()];
        try
        {
            DecodeTiles(bufferList, arrayAllocatedSizes, options, info);
        }
        finally
        {
            // The per-channel buffers are released after DecodeTiles, also when it throws.
            foreach (var buffer in decBuffers)
            {
                buffer.Dispose();
            }
        }
    }
}
