/*
 * Detects and decodes animated PNG streams. CanLoad walks the chunks after the PNG signature and
 * returns true only when a chunk handled by AnimationInfoReader appears before one handled by
 * PngChunkWriter. Load reads each chunk through the handler that ImageHandlerLocator finds. It
 * lets PngLoader.ApplyChunk absorb the chunks it recognises into a shared PngImageState and routes
 * the rest into an ApngFrameBuilder. The builder links frames in file order and checks that
 * sequence numbers rise by one. When a SignatureProvider chunk is reached, it turns the collected
 * chunks into ApngFrame objects plus an optional default image.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Apng;
using SelneNo.FileFormats.Png;
using SelneNo.ImageLoadOptions;

/// <summary>Represents APNG load procedure.</summary>
internal sealed class ApngLoader : IImageLoader
{
    /// <summary>Gets a value indicating whether a file can be processed.</summary>
    /// <param name="streamContainer">The stream container.</param>
    /// <returns></returns>
    public static bool CanLoad(StreamContainer streamContainer)
    {
        // CanLoad does not rewind first, so the caller must place the stream at the signature;
        // Load, by contrast, rewinds itself.
        if (!PngLoader.IsPngSignature(streamContainer))
        {
            return false;
        }

        var chunksCollection = new PngStream(streamContainer.Stream);
        while (streamContainer.Position < streamContainer.Length)
        {
            // Each pass looks up a handler for the chunk at the current position; chunks with
            // other handlers, or no handler, are skipped without being decoded.
            ImageLoaderBase pngChunk = ImageHandlerLocator.FindHandler(chunksCollection);
            if (pngChunk is PngChunkWriter)
                return false;
            if (pngChunk is AnimationInfoReader)
                return true;
            chunksCollection.SkipChunk();
        }

        // Reached when the stream ends with neither handler type found.
        return false;
    }


    /// <summary>Loads the image.</summary>
    /// <param name="streamContainer">A streaming image object.</param>
    /// <param name="loadOptions">The load options.</param>
    /// <returns></returns>
    /// <exception cref="ImageLoadException">Png header not found.</exception>
    public Image Load(StreamContainer streamContainer, LoadOptions loadOptions)
    {
        // Rewinding lets Load run right after CanLoad, which leaves the stream part way through
        // the chunks.
        streamContainer.SeekBegin();

        if (!PngLoader.IsPngSignature(streamContainer))
        {
            throw new ImageLoadException(StringDecoder.DecodeString(312907980));
        }

        var chunksCollection = new PngStream(streamContainer.Stream);

        var imageHeaderData = new PngImageState();
        var cont = new ApngFrameBuilder();

        while (streamContainer.Position < streamContainer.Length)
        {
            SerializableBlock imageChunk = ReadChunk(chunksCollection, loadOptions);

            // No handler exists for this chunk, so its bytes are skipped to keep the loop moving
            // forward.
            if (imageChunk == null)
            {
                chunksCollection.SkipChunk();
                continue;
            }

            // Chunks that ApplyChunk accepts are stored in imageHeaderData and never reach the
            // builder.
            if (PngLoader.ApplyChunk(imageChunk, imageHeaderData))
            {
                continue;
            }

            // The order of these checks matters: AddFrameData casts IndexHolder3 chunks to
            // ChunkedStream, so testing ChunkedStream first would route frame data through
            // AddChunk, bypassing its sequence check.
            if (imageChunk is AnimationChunk actlChunk)
            {
                cont.SetHeader(actlChunk);
            }
            else if (imageChunk is FrameControlChunk fctlChunk)
            {
                cont.AddFrame(fctlChunk);
            }
            else if (imageChunk is IndexHolder3 datChunk)
            {
                cont.AddFrameData(datChunk);
            }
            else if (imageChunk is ChunkedStream pngChunk)
            {
                cont.AddChunk(pngChunk);
            }
            else if (imageChunk is SignatureProvider)
            {
                // The image is built at the first SignatureProvider chunk; nothing after it is
                // read.
                return cont.BuildImage(imageHeaderData, loadOptions);
            }
        }

        // A stream that ends before any SignatureProvider chunk yields null rather than an
        // exception.
        return null;
    }

    private static SerializableBlock ReadChunk(PngStream chunksCollection, LoadOptions loadOptions)
    {
        ImageLoaderBase chunk = ImageHandlerLocator.FindHandler(chunksCollection);
        // A null handler gives a null result, which Load treats as a chunk to skip.
        return chunk?.LoadImage(chunksCollection, loadOptions);
    }

    /// <summary>
    /// SetHeader must have run before BuildImage, because BuildImage reads and rewrites NumFrames
    /// on the stored header.
    /// </summary>
    private sealed class ApngFrameBuilder
    {
        /// <summary>
        /// BuildImage relies on this file order, so each frame is built before any later frame
        /// references it.
        /// </summary>
        private readonly List<FrameEntry> apngFrameRepresentations = new List<FrameEntry>();
        /// <summary>
        /// Holds chunks seen before the first frame control chunk; they become the default image.
        /// </summary>
        private readonly List<ChunkedStream> defaultImageRepresentation = new List<ChunkedStream>();
        private FrameEntry apngFrameRepresentation = null;
        private AnimationChunk defaultFrame = null;
        /// <summary>
        /// Starts at -1 so the first numbered chunk must carry 0.
        /// </summary>
        private int lastSequenceNumber = -1;


        public AnimationChunk GetHeader()
        {
            return this.defaultFrame;
        }

        public void SetHeader(AnimationChunk chunk)
        {
            this.defaultFrame = chunk;
        }

        public void AddFrame(FrameControlChunk chunk)
        {
            this.UpdateLastSequenceNumber(chunk.SequenceNumber);

            // Each entry points back to its predecessor, forming the chain that BuildImage walks
            // to find a backdrop frame.
            this.apngFrameRepresentation = new FrameEntry(chunk, this.apngFrameRepresentation);
            this.apngFrameRepresentations.Add(this.apngFrameRepresentation);
        }

        public void AddFrameData(IndexHolder3 chunk)
        {
            // The sequence check runs before the null check, so an out-of-order chunk reports the
            // sequence error even when no frame exists yet.
            this.UpdateLastSequenceNumber(chunk.GetIndex());
            if (this.apngFrameRepresentation == null)
            {
                throw new ImageLoadException("The APNG image is invalid, frame data appears before any frame control chunk.");
            }

            // The cast assumes every IndexHolder3 chunk is also a ChunkedStream; otherwise an
            // InvalidCastException is thrown.
            this.apngFrameRepresentation.FrameImageDataChunks.Add((ChunkedStream)chunk);
        }

        public void AddChunk(ChunkedStream chunk)
        {
            // Chunks after the first frame control chunk belong to the current frame; earlier ones
            // go to the default image.
            if (this.apngFrameRepresentation != null)
            {
                this.apngFrameRepresentation.FrameImageDataChunks.Add(chunk);
            }
            else
            {
                this.defaultImageRepresentation.Add(chunk);
            }
        }

        public ApngImage BuildImage(PngImageState imageHeaderData, LoadOptions loadOptions)
        {
            // Recovery is on when any DataRecoveryMode other than None is set, or when
            // PngLoadOptions has StrictMode off; null options mean strict checking.
            var dataIsRecoveredByMDR = (loadOptions != null && loadOptions.DataRecoveryMode != DataRecoveryMode.None) || (loadOptions is PngLoadOptions && !((PngLoadOptions)loadOptions).StrictMode);

            var frameList = this.apngFrameRepresentations;
            var apngAnimControlInfo = GetHeader();
 
            if (apngAnimControlInfo.NumFrames != frameList.Count && !dataIsRecoveredByMDR)
            {
                // APNG spec prohibits such situation, but unfortunately there are some rare example in the wild.
                throw new ImageLoadException($"The APNG image is invalid, it contains {apngAnimControlInfo.NumFrames} frames, but there are actually {frameList.Count} frames.");
            }
            // Example: the header declares 5 frames but 4 were read in recovery mode, so NumFrames
            // becomes 4 to match the list.
            apngAnimControlInfo.NumFrames = frameList.Count;

            List<ApngFrame> frames = new List<ApngFrame>();
            var defaultBounds = new Rectangle(0, 0, (int)imageHeaderData.Width, (int)imageHeaderData.Height);
            foreach (FrameEntry rep in this.apngFrameRepresentations)
            {
                var prevRep = rep.Prev;

                // Frames disposed with ApngDisposeOpPrevious are passed over. Example: frames 0
                // (Background), 1 (Previous), 2: for frame 2 the walk skips 1 and stops at 0.
                while (prevRep != null && prevRep.FrameFctl.DisposeOperation == DisposeMode.ApngDisposeOpPrevious)
                {
                    prevRep = prevRep.Prev;
                }

                var defaultPrevBounds = Rectangle.Empty;
                // Only a Background-disposed predecessor passes on its bounds; otherwise the
                // rectangle stays empty. In the example, frame 2 receives frame 0's bounds.
                if (prevRep != null && prevRep.FrameFctl.DisposeOperation == DisposeMode.ApngDisposeOpBackground)
                {
                    defaultPrevBounds = prevRep.FrameFctl.Bounds;
                }

                // The header is cloned before its size is changed, so frame data decodes at frame
                // size while imageHeaderData keeps the canvas size used for defaultBounds.
                var props = (PngImageState)imageHeaderData.Clone();
                props.Width = (uint)rep.FrameFctl.Width;
                props.Height = (uint)rep.FrameFctl.Height;

                ImageDataSource frameImage = new ImageDataSource(props, rep.FrameImageDataChunks, loadOptions);

               
                // Any predecessor found already has its ApngFrame, because entries are processed
                // in list order and each is set at SetApngFrame below before the next one is
                // built.
                var prevFrame = prevRep?.GetApngFrame();

                var defaultFrameBounds = rep.FrameFctl.Bounds;

                // The frame region is composed against the backdrop frame and then placed on a
                // canvas of the full image size.
                LazyRasterImage data = new ParentImageWrapper(
                   new RegionRasterImage(
                       frameImage,
                       prevFrame,
                       defaultFrameBounds,
                       defaultPrevBounds,
                       rep.FrameFctl.BlendOperation,
                       imageHeaderData.TransparentColor.ToArgb()),
                   defaultBounds,
                   imageHeaderData.Palette);
                var apngFrame = ApngFrame.Create(imageHeaderData, rep.FrameFctl, data);
                rep.SetApngFrame(apngFrame);
                frames.Add(apngFrame);
            }

            RasterImage defaultImage = null;

            // With no chunks before the first frame control chunk, null is passed as the default
            // image.
            if (this.defaultImageRepresentation.Count > 0)
            {
                defaultImage = new PngImage(new ImageDataSource(imageHeaderData, this.defaultImageRepresentation, loadOptions));
            }

            return ApngImage.Create(imageHeaderData, apngAnimControlInfo, frames, defaultImage);
        }

        private void UpdateLastSequenceNumber(int sequenceNumber)
        {
            // Frame control and frame data chunks share one counter; for example, frame control 0,
            // data 1, frame control 2 passes, while a repeated 1 throws.
            if (sequenceNumber != this.lastSequenceNumber + 1)
            {
                throw new ImageLoadException($"Expected sequence number {this.lastSequenceNumber + 1}, but it's {sequenceNumber}");
            }

            this.lastSequenceNumber++;
        }
    }

    /// <summary>
    /// Holds one frame's control chunk, its data chunks, a link to the preceding entry, and the
    /// ApngFrame that BuildImage creates from it.
    /// </summary>
    private sealed class FrameEntry
    {
        public readonly FrameControlChunk FrameFctl;
        public readonly FrameEntry Prev;
        /// <summary>
        /// Stays null until BuildImage reaches this entry.
        /// </summary>
        private ApngFrame apngFrame;
        public readonly List<ChunkedStream> FrameImageDataChunks = new List<ChunkedStream>();

        public FrameEntry(FrameControlChunk frameFctl, FrameEntry prev)
        {
            this.FrameFctl = frameFctl;
            this.Prev = prev;

        }

        public ApngFrame GetApngFrame()
        {
            return this.apngFrame;
        }

        public void SetApngFrame(ApngFrame frame)
        {
            this.apngFrame = frame;
        }

    }
}
