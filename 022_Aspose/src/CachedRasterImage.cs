/*
 * Gathers the packed data of each image channel into per-channel CacheTile objects and, once
 * remainingBytes has been counted down to zero, reads every tile's blocks from the shared base
 * stream. OnBufferAllocated builds one tile per channel, each with an output and an input block
 * from AllocateCacheBlocks, which prefers memory and falls back to Cache.alug streams. OnRowReady
 * runs under the base stream's SyncRoot and, at zero, rewinds to BaseOffset and records EndOffset.
 * OnFinish disposes both blocks of each tile, so OnBufferAllocated must run before either of the
 * other two.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;

internal sealed class CachedRasterImage : ChannelRowReader
{
    /// <summary>
    /// One tile per channel, indexed by channel id; null until OnBufferAllocated runs.
    /// </summary>
    private CacheTile[] tiles;

    /// <summary>
    /// The number of packed bytes still expected.
    /// </summary>
    private long remainingBytes;

    /// <summary>
    /// Initializes a new instance of the <see cref="CachedRasterImage"/> class.
    /// </summary>
    /// <param name="stream">The source stream.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="dataHeader">The data header.</param>
    /// <param name="channelLengths">The channel lengths reader.</param>
    public CachedRasterImage(StreamContainer stream, long offset, PsdHeader2 dataHeader, IBlockReader channelLengths)
        : base(stream, offset, dataHeader, channelLengths)
    {
        // The cast to long comes before the multiplications, so the product is computed in 64
        // bits: 40,000 row bytes, 30,000 rows and 4 channels give 4,800,000,000, which would
        // overflow int.
        this.remainingBytes = (long)this.RowBytes() * dataHeader.Height() * dataHeader.ChannelCount();
    }

    /// <summary>
    /// Stream position after the last block read in OnRowReady; stays 0 until remainingBytes
    /// reaches zero.
    /// </summary>
    private long endOffset;

    /// <summary>
    /// Gets the next scanline position.
    /// </summary>
    public override long EndOffset
    {
        get { return this.endOffset; }
    }

    /// <summary>
    /// Allocates the output and input cache blocks, preferring memory and falling back to the cache.
    /// </summary>
    /// <param name="requestedSize">The size of the output block.</param>
    /// <param name="minSize">The size of the input block.</param>
    /// <param name="outputBlock">The output block.</param>
    /// <param name="inputBlock">The input block.</param>
    internal static void AllocateCacheBlocks(int requestedSize, int minSize, out CacheBlock outputBlock, out CacheBlock inputBlock)
    {
        // Both outs start null so the catch below can tell which blocks exist; a failure on the
        // output block leaves the input block null.
        inputBlock = null;
        outputBlock = null;
        try
        {
            try
            {
                // An OutOfMemoryException from the in-memory attempt is swallowed, leaving the
                // block null and triggering the stream-backed fallback; only a second one there
                // becomes a PsdImageException.
                outputBlock = new MemoryCacheBlock(new ChunkedByteArray((long)requestedSize));
            }
            catch (OutOfMemoryException)
            {
            }
            if (outputBlock == null)
            {
                try
                {
                    outputBlock = new StreamCacheBlock(Cache.alug((long)requestedSize));
                }
                catch (OutOfMemoryException ex)
                {
                    throw new PsdImageException(StringTable.DecodeString(2109606627), ex);
                }
            }
            try
            {
                inputBlock = new MemoryCacheBlock(new ChunkedByteArray((long)minSize));
            }
            catch (OutOfMemoryException)
            {
            }
            if (inputBlock == null)
            {
                try
                {
                    inputBlock = new StreamCacheBlock(Cache.alug((long)minSize));
                }
                catch (OutOfMemoryException ex2)
                {
                    throw new PsdImageException(StringTable.DecodeString(2109606627), ex2);
                }
            }
        }
        catch (Exception)
        {
            // Any failure, including the wrapped one above, disposes whatever was already
            // allocated before rethrowing, so a failed call leaves no live block behind.
            if (outputBlock != null)
            {
                outputBlock.Dispose();
            }
            if (inputBlock != null)
            {
                inputBlock.Dispose();
            }
            throw;
        }
    }

    /// <summary>
    /// Allocates a cache tile for every channel.
    /// </summary>
    protected override void OnBufferAllocated()
    {
        // num sizes each tile's input block; the output block gets two bytes per row, four when
        // Layout().Clone() is 2, so 1000 rows give 2000 or 4000.
        int num = CacheTile.svm(this.RowBytes(), this.Layout().Height());
        int requestedSize = this.Layout().Height() * 2;
        if (this.Layout().Clone() == 2)
        {
            requestedSize *= 2;
        }

        this.tiles = new CacheTile[(int)this.Layout().ChannelCount()];
        for (int i = 0; i < this.Layout().ChannelCount(); i++)
        {
            CacheBlock outputBlock;
            CacheBlock inputBlock;
            AllocateCacheBlocks(requestedSize, num, out outputBlock, out inputBlock);
            this.tiles[i] = new CacheTile(num, this.RowBytes(), this.Layout().Height(), this.Layout().Height(), inputBlock, outputBlock, this.Layout().Clone() == 2);
        }
    }

    /// <summary>
    /// Stores the packed data of the specified channel.
    /// </summary>
    /// <param name="channelId">The channel id.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="packedChannel">The packed channel.</param>
    /// <param name="packedChannelLength">Length of the packed channel.</param>
    protected override void OnRowReady(int channelId, long offset, ChunkedByteArray packedChannel, long packedChannelLength)
    {
        bool flag = false;
        object syncRoot = null;
        try
        {
            // The lock serializes channel callbacks with other users of the base stream, which
            // matters because the final step seeks and reads it.
            System.Threading.Monitor.Enter(syncRoot = this.BaseStream().SyncRoot, ref flag);
            this.tiles[channelId].svm(packedChannel, 0L, packedChannelLength);
            this.remainingBytes -= packedChannelLength;
            // The block reads run only when the count lands exactly on zero.
            if (this.remainingBytes == 0L)
            {
                this.BaseStream().Seek(this.BaseOffset(), SeekOrigin.Begin);
                // ReadFrom consumes the stream in sequence, so this order fixes the expected
                // layout: each channel's svn() block in channel order, then each svm() block.
                for (int i = 0; i < this.Layout().ChannelCount(); i++)
                {
                    ((CacheBlock)(object)this.tiles[i].svn()).ReadFrom(this.BaseStream());
                }
                for (int i = 0; i < this.Layout().ChannelCount(); i++)
                {
                    ((CacheBlock)(object)this.tiles[i].svm()).ReadFrom(this.BaseStream());
                }
                this.endOffset = this.BaseStream().Position;
            }
        }
        finally
        {
            if (flag)
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
    }

    protected override void OnFinish()
    {
        // Each Dispose is wrapped separately, so a failure on one block neither stops the others
        // nor skips base.OnFinish.
        for (int i = 0; i < this.Layout().ChannelCount(); i++)
        {
            try
            {
                ((IDisposable)(object)this.tiles[i].svm()).Dispose();
            }
            catch (Exception)
            {
            }
            try
            {
                ((IDisposable)(object)this.tiles[i].svn()).Dispose();
            }
            catch (Exception)
            {
            }
        }
        base.OnFinish();
    }

    /// <summary>
    /// Class for internal storage.
    /// </summary>
    internal abstract class CacheBlock : DisposableObject, IOffsetWriter
    {
        public abstract void ReadFrom(StreamContainer output);
        public abstract void WriteAt(ChunkedByteArray sequence, long length);
    }

    /// <summary>
    /// Cache block backed by a stream it owns; disposing the block disposes that stream before the
    /// base release.
    /// </summary>
    private sealed class StreamCacheBlock : CacheBlock
    {
        private readonly StreamContainer stream;

        private long position;

        public StreamCacheBlock(StreamContainer stream)
        {
            this.stream = stream;
        }

        protected override void ReleaseManagedResources()
        {
            this.stream.Dispose();
            base.ReleaseManagedResources();
        }
    }

    private sealed class MemoryCacheBlock : CacheBlock
    {
        private readonly ChunkedByteArray buffer;

        public MemoryCacheBlock(ChunkedByteArray sequence)
        {
            this.buffer = sequence;
        }

        private long position;
    }
}
