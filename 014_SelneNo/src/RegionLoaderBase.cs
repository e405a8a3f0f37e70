using SelneNo;

/// <summary>
/// Base class for readers that process a region band by band.
/// </summary>
internal abstract class RegionLoaderBase : TiffReaderBase2
{
    /// <summary>
    /// Left position of the destination rectangle.
    /// </summary>
    private readonly int destX;

    /// <summary>
    /// Whether the current band starts at the destination left position.
    /// </summary>
    private bool rectanglesAreEqual;

    /// <summary>
    /// Initializes a new instance of the <see cref="RegionLoaderBase" /> class.
    /// </summary>
    /// <param name="reader">The strip reader.</param>
    /// <param name="state">The bit state.</param>
    /// <param name="options">The load options.</param>
    /// <param name="clrectangle">The area to draw.</param>
    protected RegionLoaderBase(TiffStripReader reader, IBitState state, LoadOptions options, Rectangle clrectangle)
        : base(reader, state, options)
    {
        // The left edge is stored so later bands can be compared against it.
        destX = clrectangle.Left;
    }

    /// <summary>
    /// Reads the specified band.
    /// </summary>
    /// <param name="clrectangle">The band of clamp rectangle</param>
    /// <returns>Returns grayscaled raster data</returns>
    public byte[] ReadRegion(Rectangle clrectangle)
    {
        // This flag must be set before ProcessRegion runs, because TryAlignPosition reads it.
        rectanglesAreEqual = (destX == clrectangle.Left);
        // The band is read as gray before post-processing. The frame must be a BitRowPainter, or
        // the cast throws.
        byte[] blockData = ((BitRowPainter)GetFrame()).GetBandRasterDataAsGray(clrectangle);

        ProcessRegion();

        return blockData;
    }

    /// <summary>
    /// Post processing of image data
    /// </summary>
    protected abstract void ProcessRegion();

    /// <summary>
    /// Reads the scan header of the specified data block.
    /// </summary>
    /// <param name="dataBlock">The data block.</param>
    /// <returns>The scan header.</returns>
    protected static ScanHeader ReadHeaderFlags(TiffStripReader dataBlock)
    {
        // The header is searched with 11-bit codes first, then 8-bit codes, then by skipping to
        // the next set bit. Pending stays true until a code decodes or an error status appears.
        var pending = true;
        var scan = default(ScanHeader);
        // An empty result means no offset was decoded.
        scan.IsEmpty = true;

        while (true)
        {
            var res = dataBlock.ReadBits(11, false);
            // A complete decode records the offset and stops the whole search.
            if (res.Owner == DecodeStatus.Complete)
            {
                pending = false;
                scan.Offset = res.Message;
                scan.IsEmpty = false;
                break;
            }

            // Any status other than None or Complete ends the search without an offset.
            if (res.Owner != DecodeStatus.None)
            {
                pending = false;
                break;
            }

            // Eleven zero bits end the 11-bit phase and move to the 8-bit phase.
            if (dataBlock.PeekBits(11) == 0)
            {
                break;
            }

            // Otherwise it slides forward one bit and retries at the next position.
            dataBlock.Consume(1);
        }

        if (pending)
        {
            while (true)
            {
                var res = dataBlock.ReadBits(8, false);
                if (res.Owner == DecodeStatus.Complete)
                {
                    pending = false;
                    scan.Offset = res.Message;
                    scan.IsEmpty = false;
                    break;
                }

                if (res.Owner != DecodeStatus.None)
                {
                    pending = false;
                    break;
                }

                // In this phase a nonzero byte ends the loop, and zero bytes are skipped whole.
                if (dataBlock.PeekBits(8) != 0)
                {
                    break;
                }

                dataBlock.Consume(8);
            }

            if (pending)
            {
                // The reader skips zero bits up to the next set bit, then consumes that bit as
                // well.
                while (dataBlock.PeekBits(1) == 0)
                {
                    dataBlock.Consume(1);
                }

                dataBlock.Consume(1);
            }
        }

        return scan;
    }

    /// <summary>
    /// Aligns the reader position with the frame index.
    /// </summary>
    /// <returns>Returns true if the position was aligned.</returns>
    protected bool TryAlignPosition()
    {
        var retval = false;
        // It realigns only when the band starts at the destination left and the context's next
        // index equals the frame index.
        if (rectanglesAreEqual && Context.GetNextIndex() == GetFrame().GetIndex())
        {
            var pos = GetFrame().GetIndex();
            Context.Seek(pos);
            retval = true;
        }
        return retval;
    }
}
