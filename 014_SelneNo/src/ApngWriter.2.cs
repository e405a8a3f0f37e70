/// <summary>
/// Writes an animated PNG to a stream through a fixed order of calls, tracked by WriterState. Begin
/// moves from Uninitialized to WaitHeader, WriteAnimationControl moves to WaitFirstFrame, and then
/// WriteDefaultImage or a first WriteFrame moves to WaitFrame. Further WriteFrame calls stay in
/// WaitFrame, and Finish ends in Terminated. A call made in the wrong state throws
/// ImageSaveException. Begin builds the PngImageData and bounds that every later step reuses, all
/// output goes through one BigEndianStream, and a running sequence number passes from each frame
/// header to that frame's pixel blocks and then on to the next header.
/// </summary>
internal sealed class ApngWriter
{
    public enum WriterState
    {
        Uninitialized,
        WaitHeader,
        WaitFirstFrame,
        WaitFrame,
        Terminated
    }

    /// <summary>
    /// Wraps the caller's stream once. Every header, frame and pixel block is written through this
    /// same wrapper.
    /// </summary>
    private readonly BigEndianStream output;

    private PngImageData imageData;

    private WriterState state;

    private SelneNo.Rectangle bounds;

    /// <summary>
    /// Set by WriteAnimationControl. WriteFrame refuses to go past it, and Finish refuses to end
    /// short of it.
    /// </summary>
    private int frameCount;

    private int framesWritten;

    /// <summary>
    /// Shared counter. Frame headers take one value each, and the BlockWriteStream of each later
    /// frame continues from it.
    /// </summary>
    private int sequenceNumber;

    /// <summary>
    /// Once true, frames are written as separate blocks with their own resized copy of the image
    /// data instead of through ChunkedStream.
    /// </summary>
    private bool defaultImageWritten;

    public ApngWriter(System.IO.Stream stream)
    {
        if (stream == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522903174));
        }
        output = new BigEndianStream(stream);
        state = WriterState.Uninitialized;
    }

    public WriterState GetState()
    {
        return state;
    }

    public void Begin(SelneNo.ImageOptions.ApngOptions options, SelneNo.RasterImage image, SelneNo.Rectangle rectangle)
    {
        if (state != WriterState.Uninitialized)
        {
            throw new SelneNo.CoreExceptions.ImageSaveException(string.Format(StringTable.GetString(1522903179), state));
        }
        if (options == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522903884));
        }
        if (image == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522903857));
        }
        // Only empty or negative sizes are rejected here. The rectangle's X and Y are not checked
        // until pixel data is written.
        if (rectangle.Width <= 0 || rectangle.Height <= 0)
        {
            throw new System.ArgumentException(StringTable.GetString(1522903866), StringTable.GetString(1522903811));
        }
        imageData = PngWriter.CreateSettings(options, image, rectangle);
        bounds = rectangle;
        state = WriterState.WaitHeader;
    }

    public void WriteAnimationControl(int frameCount, int playCount)
    {
        if (state != WriterState.WaitHeader)
        {
            throw new SelneNo.CoreExceptions.ImageSaveException(string.Format(StringTable.GetString(1522904052), state));
        }
        // Stored before anything is written so that WriteFrame and Finish can check the frame
        // total.
        this.frameCount = frameCount;
        PngWriter.WriteHeaderChunks(output, imageData, imageData.GetSourceTag());
        // The frame count and play count travel in the data offset and data length setters of this
        // chunk, which is written right after the header chunks.
        MetadataChunk control = new MetadataChunk();
        control.SetDataOffset(frameCount);
        control.SetDataLength(playCount);
        control.cxlu(output);
        state = WriterState.WaitFirstFrame;
    }

    public void WriteDefaultImage(SelneNo.RasterImage image)
    {
        if (state != WriterState.WaitFirstFrame)
        {
            throw new SelneNo.CoreExceptions.ImageSaveException(string.Format(StringTable.GetString(1522904015), state));
        }
        if (image == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522903950));
        }
        // The image must cover the whole bounds. For bounds at (10, 10) of size 100x50, the image
        // must be at least 110x60 or the call throws.
        if (image.Width < bounds.Right || image.Height < bounds.Bottom)
        {
            throw new System.ArgumentException(string.Format(StringTable.GetString(1522903667), image.Size, new SelneNo.Size(bounds.Right, bounds.Bottom)), StringTable.GetString(1522903574));
        }
        // The default image has no frame header and does not add to framesWritten, so frameCount
        // still has to be met by WriteFrame calls.
        PngWriter.WritePixelData(new ChunkedStream(output), image, imageData, bounds);
        defaultImageWritten = true;
        state = WriterState.WaitFrame;
    }

    public void WriteFrame(SelneNo.RasterImage image, int delay, int left, int top, DisposeOp dispose, BlendOp blend)
    {
        ImageHeader5 header = new ImageHeader5();
        // Clips the frame to the image. With a bounds width of 100 at left 10 and an image width
        // of 80, the width becomes min(100, 70) = 70.
        header.SetWidth(System.Math.Min(bounds.Width, image.Width - bounds.Left));
        header.SetHeight(System.Math.Min(bounds.Height, image.Height - bounds.Top));
        header.SetLeft(left);
        header.SetTop(top);
        header.SetCompression(dispose);
        header.SetColorSpace(blend);
        // The delay is in milliseconds and becomes seconds, for example 250 becomes 0.25. The
        // numerator and denominator are then cast to ushort, so values above 65535 wrap.
        SelneNo.FileFormats.Tiff.TiffRational tiffRational = SelneNo.FileFormats.Tiff.TiffRational.ApproximateFraction((double)delay / 1000.0);
        header.SetFlags((ushort)tiffRational.Nominator);
        header.SetDpi((ushort)tiffRational.Denominator);
        WriteFrame(image, header);
    }

    public void WriteFrame(SelneNo.RasterImage image, ImageHeader5 header)
    {
        if (state != WriterState.WaitFirstFrame && state != WriterState.WaitFrame)
        {
            throw new SelneNo.CoreExceptions.ImageSaveException(string.Format(StringTable.GetString(1522903579), state));
        }
        // Once framesWritten reaches frameCount, any further frame throws. At most frameCount
        // frames can be written.
        if (framesWritten >= frameCount)
        {
            throw new SelneNo.CoreExceptions.ImageSaveException(string.Format(StringTable.GetString(1522903763), frameCount));
        }
        if (image == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522903696));
        }
        PngImageData frameData;
        SelneNo.Rectangle frameBounds = bounds;
        // A smaller image clips the frame instead of failing. With bounds (0, 0, 100, 100) and a
        // 60x80 image, frameBounds becomes (0, 0, 60, 80).
        if (image.Width < bounds.Right || image.Height < bounds.Bottom)
        {
            frameBounds = new SelneNo.Rectangle(bounds.X, bounds.Y, System.Math.Min(bounds.Width, image.Width - bounds.X), System.Math.Min(bounds.Height, image.Height - bounds.Y));
        }
        if (header == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522903685));
        }
        // Post-increment: the header gets the current number, and the counter already points past
        // it when the block stream is created.
        header.SetTag(sequenceNumber++);
        header.cxlu(output);
        InterlaceHelper.GetInterlaceInfo(image).djax();
        if (defaultImageWritten)
        {
            // Blocks are numbered from the advanced counter. Afterwards the counter is taken from
            // the stream's block count, so the next header continues the same sequence.
            BlockWriteStream blockStream = new BlockWriteStream(output, sequenceNumber);
            // The shared imageData is cloned so that resizing it to this frame does not change the
            // settings used by other frames.
            frameData = (PngImageData)imageData.Clone();
            frameData.SetWidth((uint)frameBounds.Width);
            frameData.SetHeight((uint)frameBounds.Height);
            PngWriter.WritePixelData(blockStream, image, frameData, frameBounds);
            sequenceNumber = blockStream.GetBlockCount();
        }
        else
        {
            // Without a prior default image, the first frame also serves as the default image and
            // is written with the full, unresized imageData.
            PngWriter.WritePixelData(new ChunkedStream(output), image, imageData, frameBounds);
            defaultImageWritten = true;
        }
        framesWritten++;
        state = WriterState.WaitFrame;
    }

    public void Finish()
    {
        if (state != WriterState.WaitFrame)
        {
            throw new SelneNo.CoreExceptions.ImageSaveException(string.Format(StringTable.GetString(1522903694), state));
        }
        // Together with the cap in WriteFrame, this means Finish succeeds only after exactly
        // frameCount frames.
        if (framesWritten < frameCount)
        {
            throw new SelneNo.CoreExceptions.ImageSaveException(string.Format(StringTable.GetString(1522902346), frameCount, framesWritten));
        }
        new SignatureHeader().cxlu(output);
        state = WriterState.Terminated;
    }
}
