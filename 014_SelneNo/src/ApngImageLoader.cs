/*
 * Detects and decodes animated PNG streams. IsApngStream walks the chunks after the PNG signature
 * and reports an APNG when an animation control chunk comes before any image data chunk. Load
 * passes each chunk to PngImageLoader.ApplyChunk first, which fills the shared PngImageData.
 * Chunks that ApplyChunk does not take go to an ApngFrameCollector, which records the animation
 * control, frame headers and data blocks in stream order. The terminating chunk triggers
 * BuildApngImage, which composes each frame over the frame it builds on.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Apng;
using SelneNo.FileFormats.Png;
using SelneNo.ImageLoadOptions;

internal sealed class ApngImageLoader : IImageLoader
{
    public static bool IsApngStream(StreamContainer stream)
    {
        if (!PngImageLoader.IsPngSignature(stream))
        {
            return false;
        }

        BigEndianStream reader = new BigEndianStream(stream.Stream);
        while (stream.Position < stream.Length)
        {
            // The first chunk of either kind decides: image data before animation control means a
            // plain PNG, and chunks of other kinds are skipped.
            ImageLoaderBase2 loader = ChunkLoaderRegistry.GetLoader(reader);
            if (loader is ImageDataChunk)
            {
                return false;
            }

            if (loader is AnimationControlFactory)
            {
                return true;
            }

            reader.SkipChunk();
        }

        return false;
    }

    public Image Load(StreamContainer stream, LoadOptions loadOptions)
    {
        // Rewinds so that the signature check starts at the first byte, whatever position an
        // earlier read left.
        stream.SeekBegin();
        if (!PngImageLoader.IsPngSignature(stream))
        {
            throw new ImageLoadException(StringTable.GetString(1522793694));
        }

        BigEndianStream reader = new BigEndianStream(stream.Stream);
        PngImageData pngData = new PngImageData();
        ApngFrameCollector collector = new ApngFrameCollector();
        while (stream.Position < stream.Length)
        {
            ChecksummedBlock chunk = ReadChunk(reader, loadOptions);
            if (chunk != null)
            {
                // Chunks that ApplyChunk does not consume are routed to the collector by their
                // runtime type, and chunks of unlisted types are dropped.
                if (!PngImageLoader.ApplyChunk(chunk, pngData))
                {
                    if (chunk is MetadataChunk)
                    {
                        collector.SetAnimationControl((MetadataChunk)chunk);
                    }
                    else if (chunk is ImageHeader5)
                    {
                        collector.AddFrame((ImageHeader5)chunk);
                    }
                    else if (chunk is IntHolder)
                    {
                        collector.AddFrame((IntHolder)chunk);
                    }
                    else if (chunk is StreamSegmentReader)
                    {
                        collector.AddBlock((StreamSegmentReader)chunk);
                    }
                    else if (chunk is SignatureHeader)
                    {
                        // The terminating chunk ends loading; a stream that ends without one makes
                        // Load return null.
                        return collector.BuildApngImage(pngData, loadOptions);
                    }
                }
            }
            else
            {
                reader.SkipChunk();
            }
        }

        return null;
    }

    /// <summary>
    /// Returns null when no loader is registered for the next chunk; otherwise it returns that
    /// loader's result, which may also be null, and the caller then skips the chunk.
    /// </summary>
    private static ChecksummedBlock ReadChunk(BigEndianStream reader, LoadOptions loadOptions)
    {
        return ChunkLoaderRegistry.GetLoader(reader)?.Load(reader, loadOptions);
    }

    /// <summary>
    /// Blocks attach to the most recent frame header, or to the default image when no header has
    /// been seen yet.
    /// </summary>
    private sealed class ApngFrameCollector
    {
        private ApngFrameEntry currentFrame;
        private MetadataChunk animationControl;
        private readonly List<ApngFrameEntry> frames = new List<ApngFrameEntry>();
        private readonly List<StreamSegmentReader> defaultImageBlocks = new List<StreamSegmentReader>();
        /// <summary>
        /// Starts at -1, so the first sequenced chunk must carry 0.
        /// </summary>
        private int lastSequenceNumber = -1;

        public MetadataChunk GetAnimationControl()
        {
            return animationControl;
        }

        public void SetAnimationControl(MetadataChunk control)
        {
            animationControl = control;
        }

        public void AddFrame(ImageHeader5 header)
        {
            CheckSequence(header.GetTag());
            // Each entry links to the one read before it, forming the chain that the disposal
            // rules walk back along.
            currentFrame = new ApngFrameEntry(header, currentFrame);
            frames.Add(currentFrame);
        }

        public void AddFrame(IntHolder frameData)
        {
            // Frame data chunks share one sequence counter with frame headers, and the counter is
            // checked before the missing-header test.
            CheckSequence(frameData.GetValue());
            if (currentFrame == null)
            {
                throw new ImageLoadException("Frame data chunk found before any frame control chunk.");
            }

            currentFrame.Blocks.Add((StreamSegmentReader)frameData);
        }

        public void AddBlock(StreamSegmentReader block)
        {
            if (currentFrame != null)
            {
                currentFrame.Blocks.Add(block);
                return;
            }

            defaultImageBlocks.Add(block);
        }

        public ApngImage BuildApngImage(PngImageData pngData, LoadOptions loadOptions)
        {
            // A frame-count mismatch is tolerated when a data recovery mode is on or the PNG
            // options are not strict.
            bool recoverData = (loadOptions != null && loadOptions.DataRecoveryMode != DataRecoveryMode.Disabled)
                || (loadOptions is PngLoadOptions && !((PngLoadOptions)loadOptions).StrictMode);
            List<ApngFrameEntry> entries = frames;
            MetadataChunk control = GetAnimationControl();
            // Example: the control declares 5 frames but 4 headers were read; without recovery
            // this throws, and with recovery the control is rewritten to 4.
            if (control.GetDataOffset() != entries.Count && !recoverData)
            {
                throw new ImageLoadException(string.Format(StringTable.GetString(1522793857), control.GetDataOffset(), entries.Count));
            }

            control.SetDataOffset(entries.Count);
            List<ApngFrame> result = new List<ApngFrame>();
            Rectangle canvasBounds = new Rectangle(0, 0, (int)pngData.GetWidth(), (int)pngData.GetHeight());
            // Frames are built in list order, so every Previous entry already holds its image when
            // a later frame reads it.
            foreach (ApngFrameEntry entry in frames)
            {
                ApngFrameEntry previous = entry.Previous;
                // Skips predecessors disposed with Previous. Example: for A(Background),
                // B(Previous), C, the base of C is A, and the bounds of A become the cleared area.
                while (previous != null && previous.Header.GetCompression() == DisposeOp.Previous)
                {
                    previous = previous.Previous;
                }

                Rectangle clearArea = Rectangle.Empty;
                if (previous != null && previous.Header.GetCompression() == DisposeOp.Background)
                {
                    clearArea = previous.Header.GetBounds();
                }

                // Each frame decodes with a clone sized to the frame, so the shared PngImageData
                // keeps the canvas size used for canvasBounds.
                PngImageData frameData = (PngImageData)pngData.Clone();
                frameData.SetWidth((uint)entry.Header.GetWidth());
                frameData.SetHeight((uint)entry.Header.GetHeight());
                PngPartialLoader frameLoader = new PngPartialLoader(frameData, entry.Blocks, loadOptions);
                ApngFrame previousImage = previous?.GetImage();
                Rectangle frameBounds = entry.Header.GetBounds();
                // The frame is clipped into its bounds over the base image, then placed on a
                // canvas-sized source with the shared palette.
                IRasterPixelSource pixelSource = new WrappedSourceImage(
                    new ClippedRasterImage(frameLoader, previousImage, frameBounds, clearArea, entry.Header.GetColorSpace(), pngData.GetTransparentColor().ToArgb()),
                    canvasBounds,
                    pngData.GetPalette());
                ApngFrame frame = ApngFrame.CreateFrame(pngData, entry.Header, (IRasterImageArgb32PixelLoader)pixelSource);
                entry.SetImage(frame);
                result.Add(frame);
            }

            RasterImage defaultImage = null;
            // Only data blocks read before the first frame header form the default image.
            if (defaultImageBlocks.Count > 0)
            {
                PngPartialLoader defaultLoader = new PngPartialLoader(pngData, defaultImageBlocks, loadOptions);
                defaultImage = PngImage.CreateImage(pngData, defaultLoader);
            }

            return ApngImage.CreateImage(pngData, control, result, defaultImage);
        }

        private void CheckSequence(int sequenceNumber)
        {
            // Example: after 0, 1 and 2 the next must be 3; receiving 4 throws, reporting expected
            // 3 and actual 4.
            if (sequenceNumber != lastSequenceNumber + 1)
            {
                throw new ImageLoadException(string.Format(StringTable.GetString(1522793507), lastSequenceNumber + 1, sequenceNumber));
            }

            lastSequenceNumber++;
        }
    }

    /// <summary>
    /// Holds one frame: its header, the entry before it, its data blocks, and the composed image
    /// set during BuildApngImage.
    /// </summary>
    private sealed class ApngFrameEntry
    {
        public readonly ImageHeader5 Header;
        public readonly ApngFrameEntry Previous;
        private ApngFrame image;
        public readonly List<StreamSegmentReader> Blocks = new List<StreamSegmentReader>();

        public ApngFrameEntry(ImageHeader5 header, ApngFrameEntry previous)
        {
            Header = header;
            Previous = previous;
        }

        public ApngFrame GetImage()
        {
            return image;
        }

        public void SetImage(ApngFrame frame)
        {
            image = frame;
        }
    }
}
