/// <summary>
/// Reads uncompressed DICOM pixel data straight from a stream. Load lays out frame byte ranges from
/// the image info without reading pixels, and LoadCore only keeps the stream. LoadPartialRaw later
/// seeks into that stream row by row, so LoadCore must run before any partial load. Argb32 partial
/// loading is not supported.
/// </summary>
internal sealed class DicomRawDataLoader : DicomImageBase {
    private System.IO.Stream stream;

    public DicomRawDataLoader(SelneNo.FileFormats.Dicom.DicomImageInfo info) : base(info) {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool RequiresRawLoader() {
        return true;
    }

    public override void Load(System.IO.Stream input) {
        long offset = Info.Offset;
        // Bytes per frame, computed in long so large images do not overflow: 512 × 512 × 16 bits /
        // 8 = 524288.
        long frameSize = (long)Info.Width * Info.Height * Info.BitsAllocated / 8;
        // A frame count of 0 is treated as one frame.
        Frames = new FrameEntry[Info.NumberOfFrames == 0 ? 1 : Info.NumberOfFrames];
        for (int frameIndex = 0; frameIndex < Frames.Length; frameIndex++) {
            // The first frame is always recorded. A later frame that would run past the stream's
            // end cuts Frames down to the frames already laid out and ends the loop.
            if (frameIndex == 0 || offset + frameSize <= input.Length) {
                FrameEntry entry = new FrameEntry();
                entry.StartOffset = offset;
                entry.EndOffset = frameSize;
                Frames[frameIndex] = entry;
            } else {
                System.Array.Resize<FrameEntry>(ref Frames, frameIndex);
                return;
            }
            offset += frameSize;
        }
    }

    /// <summary>
    /// Reads the area in horizontal chunks, with one seek and read per row, and passes each filled
    /// buffer to the loader together with the chunk's corners.
    /// </summary>
    protected override void LoadPartialRaw(SelneNo.Rectangle area, int frameIndex, SelneNo.IPartialRawDataLoader loader) {
        // The area must lie inside the image, or ArgumentOutOfRangeException is thrown.
        if (area.Right > Info.Width || area.Left < 0 || area.Bottom > Info.Height || area.Top < 0) {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1523010953), StringTable.GetString(1523011019));
        }
        int row, bitsPerPixel, lineSize, position;
        SelneNo.Multithreading.IInterruptMonitor monitor = SelneNo.Multithreading.InterruptMonitor.ThreadLocalInstance;
        bitsPerPixel = Info.GetBitsPerPixel();
        int chunkHeight = DicomImageBase.ComputeChunkHeight(PixelSource, area, 4);
        lineSize = LineSizeCalculator.BitsToBytes(area.Width * bitsPerPixel);
        // One buffer holds a whole chunk of rows and is reused for every chunk.
        byte[] buffer = new byte[lineSize * chunkHeight];
        foreach (SelneNo.Rectangle chunk in area.Split(area.Width, chunkHeight)) {
            position = 0;
            for (row = chunk.Top; row < chunk.Bottom; row++) {
                // Interruption is checked once per row, so a cancelled load stops between rows.
                if (monitor != null && monitor.IsInterrupted) {
                    throw new SelneNo.CoreExceptions.OperationInterruptedException(StringTable.GetString(1523010674));
                }
                // Rows are addressed by full image width, so a 100-pixel row at 12 bits is 150
                // bytes whatever the area width is. The chunk's left edge adds its own byte offset
                // on top.
                int rowOffset = row * LineSizeCalculator.BitsToBytes(Info.Width * bitsPerPixel);
                stream.Position = Frames[frameIndex].StartOffset + LineSizeCalculator.BitsToBytes(chunk.Left * bitsPerPixel) + rowOffset;
                int total = 0;
                while (total < lineSize) {
                    int read = stream.Read(buffer, position + total, lineSize - total);
                    // A read of 0 bytes ends this row early; the rest of that row's bytes in the
                    // buffer keep what they held.
                    if (read <= 0) {
                        break;
                    }
                    total += read;
                }
                position += lineSize;
            }
            loader.Process(chunk, buffer, chunk.Location, new SelneNo.Point(chunk.Right, chunk.Bottom));
        }
    }

    protected override void LoadPartialArgb32(SelneNo.Rectangle area, int frameIndex, SelneNo.IPartialArgb32PixelLoader loader) {
        throw new System.NotSupportedException();
    }

    protected override void LoadCore(SelneNo.Image image, System.IO.Stream input, int frameIndex, SelneNo.LoadOptions options) {
        // Only remembers the stream for LoadPartialRaw; no pixels are read here.
        stream = input;
    }
}
