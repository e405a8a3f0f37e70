/*
 * Encodes image rows strip by strip, staging each strip's compressed bytes in a temporary buffer
 * before passing them to a target view. The first EncodeRows call builds a decoder from the
 * directory, image size and rows per strip, along with a TempStreamBuffer and a ChunkWriter; later
 * calls reuse them. Bytes from the decoder go through ChunkWriter.Write into the buffer's
 * compression stream. When the decoder reports a strip's rows as done, ChunkWriter has the buffer
 * flush that strip to the target and, if rows remain, start a fresh buffer. ReleaseResources
 * disposes these before the base class releases its own resources.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.Sources;

internal sealed class TempBufferedRenderer : PaletteRowEncoder
{
    private readonly bool compressFlag;
    private ChunkWriter writer;
    private int rowCount;
    private int columnCount;
    private int tileCount;
    private PaletteRowEncoder.TiffDecoderBase decoder;
    /// <summary>
    /// Compression level passed to every CompressionStream2 the buffer creates.
    /// </summary>
    private int compressionLevel = 6;

    public TempBufferedRenderer(TiffImageOptions options, int width, int height, bool compressFlag) : base(options, width, height)
    {
        this.compressFlag = compressFlag;
    }

    public int GetRowCount()
    {
        return rowCount;
    }

    public void SetRowCount(int value)
    {
        rowCount = value;
    }

    public int GetColumnCount()
    {
        return columnCount;
    }

    public void SetColumnCount(int value)
    {
        columnCount = value;
    }

    public int GetTileCount()
    {
        return tileCount;
    }

    public void SetTileCount(int value)
    {
        tileCount = value;
    }

    public override void EncodeRows(int[] pixels, Rectangle bounds, IPanelView target)
    {
        if (decoder == null)
        {
            int rowsPerStrip = this.GetRowsPerStrip();
            decoder = PaletteRowEncoder.CreateDecoder(GetDirectory(), GetImageWidth(), GetImageHeight(), rowsPerStrip, GetData());
            var buffer = new TempStreamBuffer(rowsPerStrip, target, compressionLevel, compressFlag, GetData());
            buffer.CreateTempFile();
            writer = new ChunkWriter(buffer, GetImageHeight(), rowsPerStrip);
        }

        decoder.Decode(pixels, writer);
    }

    protected override void ReleaseResources()
    {
        if (decoder != null)
        {
            // The decoder is disposed before the writer it feeds, and both are set to null so a
            // repeated release skips them.
            decoder.Dispose();
            decoder = null;
        }

        if (writer != null)
        {
            writer.Dispose();
            writer = null;
        }

        base.ReleaseResources();
    }

    private sealed class ChunkWriter : IPanelView, IByteWriter, IRefreshable, IDisposable
    {
        private readonly TempStreamBuffer buffer;
        private readonly int rowsPerStrip;
        private readonly int totalRows;
        private int stripRows;
        private int remainingRows;
        private int pendingRows;

        public ChunkWriter(TempStreamBuffer buffer, int totalRows, int rowsPerStrip)
        {
            this.rowsPerStrip = rowsPerStrip;
            this.buffer = buffer;
            this.totalRows = totalRows;
            Refresh();
        }

        public void Refresh2()
        {
            Resize(stripRows);
        }

        /// <summary>
        /// Counts completed rows against the current strip. A flush happens only when pendingRows
        /// reaches exactly zero, so reported counts must add up to each strip's size. For example,
        /// 10 rows at 4 per strip flush strips of 4, 4 and 2, and no new buffer is started after
        /// the last one.
        /// </summary>
        public void Resize(int rows)
        {
            pendingRows -= rows;
            if (pendingRows == 0)
            {
                int count = Math.Min(stripRows, remainingRows);
                buffer.FlushBlock(count);
                remainingRows -= count;
                if (remainingRows > 0)
                {
                    pendingRows = Math.Min(stripRows, remainingRows);
                    buffer.CreateTempFile();
                }
            }
        }

        public void Write(byte[] data, int count)
        {
            buffer.WriteBlock(data, count);
        }

        /// <summary>
        /// Resets the strip counters to the start of the image and opens a new buffer for the first
        /// strip.
        /// </summary>
        public void Refresh()
        {
            stripRows = rowsPerStrip;
            remainingRows = totalRows;
            pendingRows = stripRows;
            buffer.CreateTempFile();
        }

        public void Dispose()
        {
            buffer.Dispose();
        }
    }

    private sealed class TempStreamBuffer : IDisposable
    {
        private readonly IPanelView target;
        private readonly CacheNode cacheNode;
        private readonly int compressionLevel;
        private readonly bool compressFlag;
        private StreamContainer container;
        private CompressionStream2 compressionStream;

        public TempStreamBuffer(int rowsPerStrip, IPanelView target, int compressionLevel, bool compressFlag, CacheNode cacheNode)
        {
            this.target = target;
            this.compressionLevel = compressionLevel;
            this.compressFlag = compressFlag;
            this.cacheNode = cacheNode;
        }

        private Stream GetInnerStream()
        {
            return ((SharedStream)container.Stream).GetInnerStream();
        }

        public void CreateTempFile()
        {
            // An empty file is created at a random temp path. When cacheNode has no items an
            // in-memory stream is used instead; otherwise the stream writes to that file.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            using (new FileStream(path, FileMode.Create))
            {
            }

            Source source;
            if (!cacheNode.HasItems())
                source = new StreamSource(new MemoryStream(), true);
            else
                source = new FileCreateSource(path, true);

            container = source.GetStreamContainer();
            compressionStream = new CompressionStream2(GetInnerStream(), compressionLevel, compressFlag, false);
        }

        public void FlushBlock(int rows)
        {
            // Flushing and disposing ends the compressed stream so its whole output is in the
            // inner stream before it is copied.
            compressionStream.Flush();
            compressionStream.Dispose();

            Stream stream = GetInnerStream();
            if (stream is MemoryStream)
            {
                byte[] bytes = ((MemoryStream)stream).ToArray();
                target.Write(bytes, bytes.Length);
            }
            else if (stream is FileStream)
            {
                // File-backed strips are reopened by name and copied to the target in 87040-byte
                // chunks until Read returns zero.
                using (Stream input = File.OpenRead(((FileStream)stream).Name))
                {
                    var chunk = new byte[87040];
                    while (true)
                    {
                        int read = input.Read(chunk, 0, chunk.Length);
                        if (read <= 0)
                            break;

                        target.Write(chunk, read);
                    }
                }
            }

            // Rows are reported only after the bytes are written, so the target advances its row
            // count for the strip it has just received.
            target.Resize(rows);
        }

        public void WriteBlock(byte[] data, int count)
        {
            compressionStream.Write(data, 0, count);
        }

        public void Dispose()
        {
            if (container != null)
                container.Dispose();
        }
    }
}
