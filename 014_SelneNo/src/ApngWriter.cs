/*
 * Writes an animated PNG to a stream through a fixed sequence of calls. Begin records settings and
 * canvas, WriteHeader emits the image header chunks plus an animation chunk, the frame methods
 * append image data, and WriteTrailer ends the stream. Each step checks the state field and throws
 * InvalidOperationException when called out of order. The first frame's control chunk, size,
 * origin and byte range are kept so that SaveTo can later splice a replacement default image
 * between the untouched prefix and the later frames.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Tiff;
using SelneNo.ImageOptions;

internal sealed class ApngWriter
{
    private readonly PngStream pngStream;
    
    /// <summary>
    /// Created in Begin. ResizeCanvas updates its Width and Height, and SaveTo rewrites the header
    /// from it.
    /// </summary>
    private PngImageState imageState;
    
    private ApngWriter.ApngWriterState state;
    
    private Rectangle canvasBounds;
    
    /// <summary>
    /// Frame total declared in WriteHeader: AddFrame refuses frames beyond it, and WriteTrailer
    /// refuses to finish with fewer.
    /// </summary>
    private int frameCount;
    
    /// <summary>
    /// Counts frames written plus frames that AddFrameWithDelay skips for unusable bounds;
    /// WriteFirstFrame does not add to it.
    /// </summary>
    private int writtenFrames;
    
    /// <summary>
    /// Next sequence number, shared by frame control chunks and the frame data chunk streams that
    /// continue it.
    /// </summary>
    private int sequenceNumber;
    
    /// <summary>
    /// SaveTo copies from here rather than from 0, so the PNG may start partway into the caller's
    /// stream.
    /// </summary>
    private readonly long startPosition;
    
    /// <summary>
    /// Set by WriteTrailer; marks the end of the bytes that SaveTo copies after the first frame.
    /// </summary>
    private long endPosition;
    
    /// <summary>
    /// Stays null when the first image came from WriteFirstFrame, which writes no frame control
    /// chunk.
    /// </summary>
    private FrameControlChunk firstFrameControl;
    
    /// <summary>
    /// An empty size means no first frame yet. HasFirstFrame relies on this, and the canvas is
    /// checked to be positive in Begin and ResizeCanvas, so a written first frame never leaves it
    /// empty.
    /// </summary>
    private Size firstFrameSize;
    
    private Rectangle firstFrameBounds;
    
    /// <summary>
    /// Start of the first frame's bytes; for AddFrame this includes its frame control chunk.
    /// </summary>
    private long firstFrameStart;
    
    private long firstFrameEnd;

    public enum ApngWriterState
    {
        Uninitialized,
        WaitHeader,
        WaitFirstFrame,
        WaitFrame,
        Terminated
    }

    public ApngWriter(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312537628));
        }

        this.pngStream = new PngStream(stream);
        // Captured before anything is written so that SaveTo knows where the PNG begins.
        this.startPosition = this.pngStream.Position;
        this.state = ApngWriter.ApngWriterState.Uninitialized;
    }

    public ApngWriter.ApngWriterState GetState()
    {
        return this.state;
    }

    private bool HasFirstFrame()
    {
        return !this.firstFrameSize.IsEmpty;
    }

    /// <summary>
    /// Allowed only once, from Uninitialized; both canvas dimensions must be positive.
    /// </summary>
    public void Begin(ApngOptions options, RasterImage image, Rectangle bounds)
    {
        if (this.state != ApngWriter.ApngWriterState.Uninitialized)
        {
            var handler =
                new System.Runtime.CompilerServices.DefaultInterpolatedStringHandler(49, 1);
            handler.AppendLiteral(StringDecoder.DecodeString(312537619));

            handler.AppendFormatted<ApngWriter.ApngWriterState>(this.state);
            handler.AppendLiteral(StringDecoder.DecodeString(312538563));
            throw new InvalidOperationException(handler.ToStringAndClear());
        }
        if (options == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312538578));
        }
        if (image == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312538601));
        }
        if (bounds.Width <= 0 || bounds.Height <= 0)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312538620), StringDecoder.DecodeString(312538519));
        }
        this.imageState = PngImageSaver.CreateImageSettings(options, image, bounds);
        this.canvasBounds = bounds;
        this.state = ApngWriter.ApngWriterState.WaitHeader;
    }

    /// <summary>
    /// Callable in any state. After WriteHeader it no longer changes the header already written,
    /// but SaveTo later rewrites the header from imageState with the new size.
    /// </summary>
    public void ResizeCanvas(Rectangle bounds)
    {
        if (bounds.Width <= 0 || bounds.Height <= 0)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312538620), StringDecoder.DecodeString(312538538));
        }
        this.canvasBounds = bounds;
        if (this.imageState != null)
        {
            this.imageState.Width = (uint)bounds.Width;
            this.imageState.Height = (uint)bounds.Height;
        }
    }

    /// <summary>
    /// Only after WriteTrailer. If the loaded image, the first frame and the canvas all share one
    /// size, nothing is rewritten. Otherwise the whole PNG is rebuilt in a buffer that spills past
    /// 4 megabytes and is then copied back over the original.
    /// </summary>
    public void SaveTo(Stream source)
    {
        if (this.state != ApngWriter.ApngWriterState.Terminated)
        {
            throw new InvalidOperationException();
        }
        ExceptionHelper.RequireNotNull(source, StringDecoder.DecodeString(312538529), null);
        using (Image image = Image.Load(source))
        {
            Size size = this.canvasBounds.Size;
            if (this.firstFrameSize == image.Size && this.firstFrameSize == size)
            {
                return;
            }

            PngStream buffer = new PngStream(new SpillableStream(MemoryHelper.MegabytesToBytes(4), null), true);
            try
            {
                PngStream target = this.pngStream;
                // Example: start 0, first frame 1000 to 5000, end 9000. The buffer gets bytes 0 to
                // 1000, then the new first frame, then the 4000 bytes from 5000 to 9000.
                long prefixLength = this.firstFrameStart - this.startPosition;
                StreamHelpers2.CopyRange(target.Stream, this.startPosition, buffer.Stream, 0L, prefixLength, 32768);
                // The header chunk is overwritten in place right after the leading bytes, so the
                // prefix length is unchanged.
                buffer.Position = SharedBytes.GetSharedBytes().Length;
                new HeaderChunk(this.imageState).WriteTo(buffer);

                buffer.Position = prefixLength;
                // The control chunk is cloned so the stored one is not altered, and it is given
                // the canvas size at the origin.
                FrameControlChunk frameControl = (FrameControlChunk)this.firstFrameControl?.Clone();
                if (frameControl != null)
                {
                    frameControl.Bounds = new Rectangle(Point.Empty, size);
                    frameControl.WriteTo(buffer);
                }

                Rectangle pixelBounds = this.canvasBounds;
                // The canvas is shifted by the original first frame's origin, for example a frame
                // at (10,5) gives a region starting at (-10,-5).
                pixelBounds.Offset(-this.firstFrameBounds.X, -this.firstFrameBounds.Y);

                PngImageSaver.WritePixelData(new PngChunkStream(buffer, FileFormat.Png, 0), (RasterImage)image, this.imageState, pixelBounds);

                StreamHelpers2.CopyRange(target.Stream, this.firstFrameEnd, buffer.Stream, buffer.Position, this.endPosition - this.firstFrameEnd, 32768);
                StreamHelpers2.CopyRange
                (
                    buffer.Stream, 0L,
                    target.Stream, this.startPosition, buffer.Length, 32768
                );
                // Truncates the stream, so any tail left from longer old content is dropped, and
                // leaves the position at the end.
                target.Length = this.startPosition + buffer.Length;
                target.Position = target.Length;
                return;
            }
            finally
            {
                ((IDisposable)buffer).Dispose();
            }
        }
    }

    /// <summary>
    /// Only from WaitHeader. numFrames is stored unchecked and becomes the exact count that
    /// AddFrame and WriteTrailer enforce.
    /// </summary>
    public void WriteHeader(int numFrames, int numPlays)
    {
        if (this.state != ApngWriter.ApngWriterState.WaitHeader)
        {
            var handler =
                new System.Runtime.CompilerServices.DefaultInterpolatedStringHandler(47, 1);
            handler.AppendLiteral(StringDecoder.DecodeString(312538438));

            handler.AppendFormatted<ApngWriter.ApngWriterState>(this.state);
            handler.AppendLiteral(StringDecoder.DecodeString(312538563));
            throw new InvalidOperationException(handler.ToStringAndClear());
        }
        this.frameCount = numFrames;
        PngImageSaver.WriteChunks(this.pngStream, this.imageState, this.imageState.GetLabel());

        new AnimationChunk
        {
            NumFrames = numFrames,
            NumPlays = numPlays
        }.WriteTo(this.pngStream);

        this.state = ApngWriter.ApngWriterState.WaitFirstFrame;
    }

    /// <summary>
    /// Writes first image. No default frame is created.
    /// </summary>
    public void WriteFirstFrame(RasterImage image)
    {
        // The pixel region is the canvas shifted by the image's frame origin. The data goes out as
        // plain PNG image data with no frame control or sequence number.
        if (this.state != ApngWriter.ApngWriterState.WaitFirstFrame)
        {
            var handler =
                new System.Runtime.CompilerServices.DefaultInterpolatedStringHandler(55, 1);
            handler.AppendLiteral(StringDecoder.DecodeString(312538488));

            handler.AppendFormatted<ApngWriter.ApngWriterState>(this.state);
            handler.AppendLiteral(StringDecoder.DecodeString(312538563));
            throw new InvalidOperationException(handler.ToStringAndClear());
        }
        if (image == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312538402));
        }

        Rectangle rectangle = ImageBoundsHelper.GetFrameBounds(image);
        Rectangle pixelBounds = this.canvasBounds;

        pixelBounds.Offset(-rectangle.X, -rectangle.Y);

        long position = pngStream.Position;
        PngImageSaver.WritePixelData(new PngChunkStream(this.pngStream, FileFormat.Png, 0), image, this.imageState, pixelBounds);

        this.firstFrameSize = pixelBounds.Size;
        this.firstFrameBounds = rectangle;
        this.firstFrameStart = position;
        this.firstFrameEnd = this.pngStream.Position;
        this.state = ApngWriter.ApngWriterState.WaitFrame;
    }

    public void AddFrameWithDelay(RasterImage image, int delay, DisposeMode disposeMode, BlendMode2 blendMode)
    {
        // The frame is clipped to the canvas. Once a first frame exists, a frame whose clipped
        // bounds fail validation is dropped but still counted, so WriteTrailer's count check
        // passes.
        Rectangle rectangleToSave = ImageBoundsHelper.IntersectAndOffset(this.canvasBounds, ImageBoundsHelper.GetFrameBounds(image));
        if (this.HasFirstFrame())
        {
            if (!FrameControlChunk.ValidateBounds(rectangleToSave, false))
            {
                this.writtenFrames++;
                return;
            }
        }
        else
        {
            // The first frame is the default image, so it always covers the full canvas from the
            // origin.
            rectangleToSave = canvasBounds;
            rectangleToSave.Location = Point.Empty;
        }

        var item = new FrameControlChunk(rectangleToSave)
        {
            DisposeOperation = disposeMode,
            BlendOperation = blendMode,
        };
        // The delay is in milliseconds and becomes a fraction of seconds; 250 ms gives 0.25.
        // Numerator and denominator are cast to 16 bits.
        TiffRational tiffRational = TiffRational.ApproximateFraction(delay / 1000d);

        item.DelayNum = (ushort)tiffRational.Nominator;
        item.DelayDen = (ushort)tiffRational.Denominator;
        this.AddFrame(image, item);
    }

    public void AddFrame(RasterImage image, FrameControlChunk frameControl)
    {
        // Accepts WaitFirstFrame as well, so a first frame may also come from here with a frame
        // control chunk.
        if (this.state != ApngWriter.ApngWriterState.WaitFirstFrame && this.state != ApngWriter.ApngWriterState.WaitFrame)
        {
            var handler =
                new System.Runtime.CompilerServices.DefaultInterpolatedStringHandler(46, 1);
            handler.AppendLiteral(StringDecoder.DecodeString(312538425));

            handler.AppendFormatted<ApngWriter.ApngWriterState>(this.state);
            handler.AppendLiteral(StringDecoder.DecodeString(312538563));
            throw new InvalidOperationException(handler.ToStringAndClear());
        }
        if (this.writtenFrames >= this.frameCount)
        {
            var handler =
                new System.Runtime.CompilerServices.DefaultInterpolatedStringHandler(53, 1);
            handler.AppendLiteral(StringDecoder.DecodeString(312538346));

            handler.AppendFormatted<int>(this.frameCount);
            throw new InvalidOperationException(handler.ToStringAndClear());
        }
        // Taken before the control chunk so that SaveTo replaces the chunk together with the data.
        long position = this.pngStream.Position;
        // For example, a first control chunk takes 0 and leaves 1, which the next frame's data
        // chunk stream starts from.
        frameControl.SequenceNumber = this.sequenceNumber++;
        frameControl.WriteTo(this.pngStream);
        if (this.HasFirstFrame())
        {
            var chunkStream =
                new PngChunkStream(this.pngStream, FileFormat.Apng, this.sequenceNumber);
            Rectangle param = ImageBoundsHelper.GetIntersectionBounds(image, this.canvasBounds);
            // Cloned so the frame's own size does not change the shared header settings.
            var frameState = (PngImageState)this.imageState.Clone();
            frameState.Width = (uint)param.Width;
            frameState.Height = (uint)param.Height;
            PngImageSaver.WritePixelData(chunkStream, image, frameState, param);
            // Picks up the number the chunk stream reached, so the next control chunk continues
            // the sequence.
            this.sequenceNumber = chunkStream.GetFrameNumber();
        }
        else
        {
            // With no first frame yet, the image is written as plain PNG data: the default image
            // that is also the first animation frame.
            var chunkStream =
                new PngChunkStream(this.pngStream, FileFormat.Png, 0);
            Rectangle imageBounds = ImageBoundsHelper.GetFrameBounds(image);
            Rectangle param = this.canvasBounds;
            param.Offset(-imageBounds.X, -imageBounds.Y);
            PngImageSaver.WritePixelData(chunkStream, image, this.imageState, param);
            this.firstFrameSize = param.Size;
            this.firstFrameControl = frameControl;
            this.firstFrameBounds = imageBounds;
            this.firstFrameStart = position;
            this.firstFrameEnd = this.pngStream.Position;
        }
        this.writtenFrames++;
        this.state = ApngWriter.ApngWriterState.WaitFrame;
    }

    public void WriteTrailer()
    {
        // Requires WaitFrame, so at least one frame must have been written, and the written count
        // must reach the declared total.
        if (this.state != ApngWriter.ApngWriterState.WaitFrame)
        {
            var handler =
                new System.Runtime.CompilerServices.DefaultInterpolatedStringHandler(58, 1);
            handler.AppendLiteral(StringDecoder.DecodeString(312538286));

            handler.AppendFormatted<ApngWriter.ApngWriterState>(this.state);
            handler.AppendLiteral(StringDecoder.DecodeString(312538563));
            throw new InvalidOperationException(handler.ToStringAndClear());
        }
        if (this.writtenFrames < this.frameCount)
        {
            var handler =
                new System.Runtime.CompilerServices.DefaultInterpolatedStringHandler(47, 2);
            handler.AppendLiteral(StringDecoder.DecodeString(312538199));

            handler.AppendFormatted<int>(this.frameCount);
            handler.AppendLiteral(StringDecoder.DecodeString(312538123));

            handler.AppendFormatted<int>(this.writtenFrames);
            throw new InvalidOperationException(handler.ToStringAndClear());
        }
        new SignatureProvider().WriteTo(this.pngStream);
        // SaveTo copies everything up to this position after the first frame.
        this.endPosition = this.pngStream.Position;

        this.state = ApngWriter.ApngWriterState.Terminated;
    }
}
