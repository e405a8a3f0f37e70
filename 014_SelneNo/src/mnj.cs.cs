/*
 * Feeds TIFF sample arrays through a bit-packed byte buffer and hands each completed buffer to a
 * buffer processor. DecodeRegion picks one of four copy routines from the planar configuration and
 * tiling. Each routine sizes chunks from the room left in buffer at bufferIndex and bitIndex,
 * pushes them through CopyData into the decode hooks, and flushes when a row budget runs out or
 * the buffer is full. At each flush UpdateBufferStatus finishes rows on the processor, lowers the
 * remaining height for strips and reloads rowLeft. These counters live in fields, so successive
 * calls continue where the previous one stopped.
 */
using System;

using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

using Newtonsoft.Json;

internal abstract partial class TiffPixelDecoder
{
    /// <summary>
    /// Implements the base data handler.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    internal abstract partial class TiffScanlineReader : DisposableObject
    {
        /// <summary>
        /// Pool that this reader's buffers are registered with. ReleaseManagedResources calls it
        /// without a null check, so it must be set.
        /// </summary>
        [JsonProperty(nameof(MemoryMgr))]
        protected BufferPool2 MemoryMgr;

        /// <summary>
        /// The width.
        /// </summary>
        [JsonProperty(nameof(width))]
        protected int width;

        /// <summary>
        /// The height.
        /// </summary>
        [JsonProperty(nameof(height))]
        private int height;

        /// <summary>
        /// Row left.
        /// </summary>
        [JsonProperty(nameof(rowLeft))]
        protected long rowLeft;

        /// <summary>
        /// Data buffer.
        /// </summary>
        [JsonProperty(nameof(buffer))]
        protected byte[] buffer;

        /// <summary>
        /// Buffer index.
        /// </summary>
        [JsonProperty(nameof(bufferIndex))]
        protected int bufferIndex;

        /// <summary>
        /// BitsPerPixel per pixel.
        /// </summary>
        [JsonProperty(nameof(bitsPerPixel))]
        protected int bitsPerPixel;

        /// <summary>
        /// Bits written.
        /// </summary>
        [JsonProperty(nameof(bitIndex))]
        protected int bitIndex;

        /// <summary>
        /// Rows per strip
        /// </summary>
        [JsonProperty(nameof(rowsPerStrip))]
        private int rowsPerStrip;

        /// <summary>
        /// Override options.
        /// </summary>
        [JsonProperty(nameof(options))]
        protected TiffOptions options;

        /// <summary>
        /// True only for YCbCr data whose compression is neither Jpeg nor Ojpeg. When set, the copy
        /// routines run flushed data through RasterLayout before handing it on.
        /// </summary>
        [JsonProperty(nameof(needSubsampling))]
        private bool needSubsampling;

        /// <summary>
        /// Tile source for both tiled paths; FillRowsFromSource also asks it for the scratch array
        /// type. It is disposed together with this reader.
        /// </summary>
        private TiffTileReader stripsProvider;

        /// <summary>
        /// Scratch array of 65536 elements, allocated by AllocBuffer on first use and reused
        /// afterwards.
        /// </summary>
        private Array _bufferArray;

        /// <summary>
        /// Subclass hook that consumes size int samples from data starting at offset. CopyData
        /// routes int input here directly, and the base DecodeLongs routes long input here in
        /// chunks.
        /// </summary>
        protected abstract void DecodeInts(int[] data, int offset, int size);

        protected TiffScanlineReader(TiffOptions options, int width, int height, int bitsPerPixel, int rowsPerStrip, BufferPool2 memoryMgr)
        {
            this.options = options;

            this.needSubsampling = this.options.Photometric == TiffPhotometrics.Ycbcr &&
                              (this.options.Compression != TiffCompressions.Jpeg &&
                               !(this.options.Compression == TiffCompressions.Ojpeg));

            MemoryMgr = memoryMgr;

            // Intitialize sets the size and counter fields. CopyStripedSeparate calls it again to
            // restart the same state for each sample plane.
            Intitialize(width, height, bitsPerPixel, rowsPerStrip);
        }

        private bool IsTiled()
        {
            TiffScanlineReader context = this;
            return context.options.IsTiled;
        }

        /// <summary>
        /// Converts the data array and passes it to the buffer processor.
        /// </summary>
        /// <param name="data">Data array.</param>
        /// <param name="bounds">Image bounds.</param>
        /// <param name="bufferProcessor">Buffer processor.</param>
        public void DecodeRegion(Array data, Rectangle bounds, IAdvancedBufferProcessor bufferProcessor)
        {
            // The planar configuration chooses interleaved or per-plane copying, and IsTiled
            // chooses strips or tiles. Any other planar value returns without decoding. Only the
            // tiled routines use bounds.
            TiffPlanarConfigs planarConfiguration = options.PlanarConfiguration;
            switch (planarConfiguration)
            {
                case TiffPlanarConfigs.Contiguous:
                    if (IsTiled())
                    {
                        CopyTiled(data, bounds, bufferProcessor);
                    }
                    else
                    {
                        CopyStriped(data, bounds, bufferProcessor);
                    }

                    break;
                case TiffPlanarConfigs.Separate:
                    if (IsTiled())
                    {
                        CopyTiledSeparate(data, bounds, bufferProcessor);
                    }
                    else
                    {
                        CopyStripedSeparate(data, bounds, bufferProcessor);
                    }

                    break;
            }
        }

        /// <summary>
        /// Returns the smallest k with 2^k &gt;= val by doubling order. For example, val 5 steps
        /// through 1, 2, 4, 8 and gives 3, val 8 also gives 3, and any val of 1 or less gives 0.
        /// </summary>
        protected static int CeilLog2(int val)
        {
            var k = 0;
            var order = 1;

            while (order < val)
            {
                order <<= 1;
                k++;
            }

            return k;
        }

        /// <summary>
        /// Converts longs to ints through one reusable array of at most 1024 entries and decodes
        /// each chunk. For example, count 2500 runs chunks of 1024, 1024 and 452, and count 0
        /// decodes nothing. Unlike int input in CopyData, these chunks do not pass through
        /// PreProcessInts.
        /// </summary>
        protected virtual void DecodeLongs(long[] data, int offset, int count)
        {
            const int durStripSizeOut = 1024;

            var intermediate = new int[Math.Min(count, durStripSizeOut)];
            var currentOffset = 0;
            while (currentOffset < count)
            {
                var portion = Math.Min(intermediate.Length, count - currentOffset);
                ArrayConverter.CopyToAndConvertUnsafe(data, offset + currentOffset, intermediate, 0, portion);
                DecodeInts(intermediate, 0, portion);

                currentOffset += portion;
            }
        }

        /// <summary>
        /// Pulls count pixels from the tile source in pieces no larger than the scratch array. Each
        /// piece goes through CopyData, so int scratch gets PreProcessInts and DecodeInts, and long
        /// scratch goes to DecodeLongs.
        /// </summary>
        protected void FillRowsFromSource(PixelBufferBase source, int offset, int count)
        {
            var buffer = AllocBuffer(stripsProvider.GetDataType());
            var current = 0;
            while (current < count)
            {
                var portion = Math.Min(buffer.Length, count - current);
                source.CopyPixels(offset + current, buffer, 0, portion);
                CopyData(buffer, 0, portion);
                current += portion;
            }
        }

        /// <summary>
        /// Release managed resources.
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            this.stripsProvider?.Dispose();
            this.MemoryMgr.RemoveObjectBuffer(this);

            base.ReleaseManagedResources();
        }

        /// <summary>
        /// Empty hook that CopyData runs on int arrays just before DecodeInts; overrides can adjust
        /// the samples in place.
        /// </summary>
        protected virtual void PreProcessInts(int[] data, int offset, int count)
        {
        }

        /// <summary>
        /// ValidateType also admits byte[], but that type falls through to NotImplementedException;
        /// only int and long strip types get a scratch array.
        /// </summary>
        private Array AllocBuffer(Type stripType)
        {
            ValidateType(stripType);

            if (stripType == typeof(int[]))
            {
                return _bufferArray ?? (_bufferArray = new int[0x10000]);
            }

            if (stripType == typeof(long[]))
            {
                return _bufferArray ?? (_bufferArray = new long[0x10000]);
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Dispatches on the runtime array type. Int arrays get PreProcessInts and then DecodeInts,
        /// bytes go to DecodeBytes, longs go to DecodeLongs, and anything else throws.
        /// </summary>
        private void CopyData(object array, int offset, int size)
        {
            if (array is int[] i4)
            {
                PreProcessInts(i4, offset, size);
                DecodeInts(i4, offset, size);
            }
            else if (array is byte[] b)
            {
                DecodeBytes(b, offset, size);
            }
            else if (array is long[] i8)
            {
                DecodeLongs(i8, offset, size);
            }
            else
            {
                throw new ArgumentException("Expects one of supported array types: {typeof(byte[])}, {typeof(int[])} or {typeof(long[])}.", nameof(array));
            }
        }

        /// <summary>
        /// Pixels that can be decoded now: the smallest of maxCount, the free bits divided by
        /// bitsPerPixel, and rowLeft. Free bits are the bytes from bufferIndex on, times 8, minus
        /// the bits already used in the current byte; bitIndex 7 means none are used. For example,
        /// length 100, bufferIndex 10, bitIndex 3 and 8 bpp give (720 - 4) / 8 = 89 pixels.
        /// </summary>
        private long GetBufferSpace(long maxCount)
        {
            var maxPixelsCount = ((buffer.Length - (long)bufferIndex) * 8 - (7 - bitIndex)) / bitsPerPixel;
            return Math.Min(Math.Min(maxCount, maxPixelsCount), rowLeft);
        }

        private void CopyStriped(Array data, Rectangle bounds, IAdvancedBufferProcessor bufferProcessor)
        {
            long stripSize;
            long temp = 0;
            // length is the number of input samples, and temp counts how many of them have been
            // consumed so far.
            GetLength(data, out var length);
            // Holds buffer.Length, used after each chunk to test whether the buffer has room for
            // another pixel.
            var originalBufferIndex = buffer.Length;

            stripSize = GetBufferSpace(length - temp);

            // Each pass decodes as many pixels as both the buffer and the current strip allow. The
            // loop ends when the input is used up, because GetBufferSpace then returns 0.
            while (stripSize > 0)
            {
                CopyData(data, (int)temp, (int)stripSize);

                temp += stripSize;
                rowLeft -= stripSize;

                var maxPixelsCount = ((originalBufferIndex - bufferIndex) * 8 - (7 - bitIndex)) / bitsPerPixel;
                // Flushes when the strip's rows are complete or the buffer cannot hold another
                // pixel.
                if (rowLeft == 0 || maxPixelsCount == 0)
                {
                    // At a row end, a partly written byte is included by advancing bufferIndex
                    // past it; bitIndex 7 means nothing was written to that byte.
                    if (rowLeft == 0 && (bitIndex != 7))
                    {
                        ++bufferIndex;
                    }

                    var bufferToProcess = this.buffer;
                    var bufferToProcessIndex = this.bufferIndex;
                    if (needSubsampling)
                    {
                        // Row count for YCbCr resampling. For example, 2048 pixels at width 512
                        // give 4 rows.
                        var nrows = (int)(stripSize / width);
                        var subb = RasterLayout
                            .CreateReader(options, width, nrows).ProcessBuffer(this.buffer);

                        bufferToProcess = subb;
                        bufferToProcessIndex = subb.Length;
                    }

                    // The byte swap, if any, happens in place before the processor sees the
                    // buffer.
                    ReorderBytesIfNeeded(bufferToProcess, bufferToProcessIndex);
                    bufferProcessor.ProcessBuffer(bufferToProcess, bufferToProcessIndex);

                    // Passes the free pixel count, which must be 0 whenever the strip is
                    // unfinished, or UpdateBufferStatus throws.
                    UpdateBufferStatus(maxPixelsCount, bufferProcessor);
                }

                stripSize = GetBufferSpace(length - temp);
            }
        }

        private void CopyStripedSeparate(object data, Rectangle bounds, IAdvancedBufferProcessor bufferProcessor)
        {
            if (bufferProcessor == null)
            {
                throw new ArgumentNullException(nameof(bufferProcessor));
            }

            GetLength(data, out var length);

            // Each sample plane replays the whole input from the start, so the processor must be
            // resettable to accept the planes one after another.
            var resettable = bufferProcessor as IResettable;
            if (resettable == null)
            {
                throw new TiffImageException(string.Format("The buffer processor cannot be used with the {0} compression.", options.Compression));
            }

            // These saved values let Intitialize restore the same starting state for every plane.
            var savedBitsPerPixel = this.bitsPerPixel;
            var savedWidth = this.width;
            var savedRowsPerStrip = this.rowsPerStrip;
            var savedHeight = this.height;
            var samplesPerPixel = this.options.BitsPerSample.Length;
            var pixelBits = this.options.BitsPerPixel;

            // Receives one plane's bits extracted from the interleaved buffer. Its size assumes
            // each sample takes an equal share of the buffer.
            var planeBuffer = new byte[this.buffer.Length / samplesPerPixel];
            var bitReader = new BitUtils(this.buffer);
            var planeBitPosition = 0;

            for (int sample = 0; sample < samplesPerPixel; sample++)
            {
                int sampleBits = this.options.BitsPerSample[sample];
                Intitialize(savedWidth, savedHeight, savedBitsPerPixel, savedRowsPerStrip);
                resettable.Reset();

                long done = 0;
                long bufferLength = this.buffer.Length;
                var stripSize = GetBufferSpace(length - done);

                while (stripSize > 0)
                {
                    CopyData(data, (int)done, (int)stripSize);

                    done += stripSize;
                    rowLeft -= stripSize;

                    var maxPixelsCount = ((bufferLength - bufferIndex) * 8 - (7 - bitIndex)) / bitsPerPixel;
                    if (rowLeft == 0 || maxPixelsCount == 0)
                    {
                        if (rowLeft == 0 && (bitIndex != 7))
                        {
                            ++bufferIndex;
                        }

                        // Gathers this plane's sample from every pixel: starting at
                        // planeBitPosition, it copies sampleBits bits and steps pixelBits bits per
                        // pixel. For example, in 8-bit RGB the green plane reads bit offsets 8,
                        // 32, 56 and packs them together.
                        var readPosition = planeBitPosition;
                        var writePosition = 0;
                        for (int pixel = 0; pixel < stripSize; pixel++)
                        {
                            bitReader.Position = readPosition;
                            bitReader.CopyBits(planeBuffer, writePosition, sampleBits);
                            readPosition += pixelBits;
                            writePosition += sampleBits;
                        }

                        var bufferToProcess = planeBuffer;
                        // Packed byte count of the plane data. For example, 100 pixels of 12 bits
                        // give (1200 + 7) / 8 = 150 bytes.
                        var bufferToProcessIndex = (int)((stripSize * sampleBits + 7) / 8);

                        if (needSubsampling)
                        {
                            // Only planes 1 and 2, the chroma planes, are resampled; plane 0
                            // passes through unchanged.
                            if (sample == 1 || sample == 2)
                            {
                                var nrows = (int)(stripSize / width);
                                var layout = new RasterLayout(options, width, nrows);

                                bufferToProcess = layout.SubsampleChroma(planeBuffer);
                                bufferToProcessIndex = bufferToProcess.Length;
                            }
                        }

                        ReorderBytesIfNeeded(bufferToProcess, bufferToProcessIndex);
                        bufferProcessor.ProcessBuffer(bufferToProcess, bufferToProcessIndex);

                        UpdateBufferStatus(maxPixelsCount, bufferProcessor);

                        // Once every row of this plane is finished, the extraction offset moves
                        // past this sample for the next plane.
                        if (this.height == 0)
                        {
                            planeBitPosition += sampleBits;
                        }
                    }

                    stripSize = GetBufferSpace(length - done);
                }
            }
        }

        private void CopyTiled(object data, Rectangle bounds, IAdvancedBufferProcessor bufferProcessor)
        {
            GetLength(data, out var length);
            // The tile source takes the whole input together with the bounds and then yields tile
            // regions one at a time.
            stripsProvider.StoreArray(data as Array, bounds);
            // rowSize is one tile row in pixels, and each inner pass decodes exactly one such row.
            var rowSize = stripsProvider.GetTileWidth();

            while (stripsProvider.TryGetRegion(out var clipBounds))
            {
                var stream = stripsProvider.CreateReader(clipBounds);

                var pos = 0;
                var nrows = stripsProvider.GetTileHeight();

                // Each tile row is decoded and counted against rowLeft, and a flush follows when
                // the row budget or the buffer runs out.
                while (nrows-- > 0)
                {
                    FillRowsFromSource(stream, pos, rowSize);

                    pos += rowSize;
                    rowLeft -= rowSize;

                    var maxPixelsCount = ((buffer.Length - bufferIndex) * 8 - (7 - bitIndex)) / bitsPerPixel;
                    if (rowLeft == 0 || maxPixelsCount == 0)
                    {
                        if (rowLeft == 0 && (bitIndex != 7))
                        {
                            ++bufferIndex;
                        }

                        var bufferToProcess = this.buffer;
                        var bufferToProcessIndex = this.bufferIndex;

                        if (needSubsampling)
                        {
                            var nrows2 = (int)rowSize / width;
                            var subb = RasterLayout
                                .CreateReader(options, width, nrows2).ProcessBuffer(this.buffer);

                            bufferToProcess = subb;
                            bufferToProcessIndex = subb.Length;
                        }

                        ReorderBytesIfNeeded(bufferToProcess, bufferToProcessIndex);
                        bufferProcessor.ProcessBuffer(bufferToProcess, bufferToProcessIndex);

                        UpdateBufferStatus(maxPixelsCount, bufferProcessor);
                        // UpdateBufferStatus returns early for tiled images without resetting
                        // bufferIndex, so the reset happens here.
                        bufferIndex = 0;
                    }
                }
            }
        }

        private void CopyTiledSeparate(object data, Rectangle bounds, IAdvancedBufferProcessor bufferProcessor)
        {
            if (bufferProcessor == null)
            {
                throw new ArgumentNullException(nameof(bufferProcessor));
            }

            // Only int and byte input can be stored; long arrays, or any other type, end in
            // ArgumentNullException.
            int[] pdata = data as int[];
            byte[] bdata = data as byte[];
            if ((pdata == null) && (bdata == null))
            {
                throw new ArgumentNullException(nameof(data));
            }

            var resettable = bufferProcessor as IResettable;
            if (resettable == null)
            {
                throw new TiffImageException(string.Format("The buffer processor cannot be used with the {0} compression.", this.options.Compression));
            }

            // Holds the number of samples per pixel, which is the length of BitsPerSample.
            var bitsPerSample = this.options.BitsPerSample.Length;

            var clearBuffer = this.buffer;
            var clearBufferLength = clearBuffer.Length;

            // Receives one sample plane, taking one byte out of each group of bytes, one byte per
            // sample.
            var subb = new byte[clearBufferLength / bitsPerSample];

            var sd = this.stripsProvider;
            if (pdata != null)
            {
                sd.StoreInts(pdata, bounds);
            }
            else
            {
                sd.StoreBytes(bdata, bounds);
            }

            // rowSize is the pixel count of a whole tile, so each region is decoded in a single
            // FillRowsFromSource call.
            var rowSize = sd.GetTileWidth() * sd.GetTileHeight();

            while (sd.TryGetRegion(out var clipBounds))
            {
                this.bufferIndex = 0;

                var ts = sd.CreateReader(clipBounds);

                FillRowsFromSource(ts, 0, rowSize);

                // Here the loop variable bitIndex is the plane number and hides the field; the bit
                // position is read through this.bitIndex.
                for (int bitIndex = 0; bitIndex < bitsPerSample; bitIndex++)
                {
                    resettable.Reset();
                    // rowLeft drops by a whole tile for each plane.
                    this.rowLeft -= rowSize;

                    var maxPixelsCount = ((clearBufferLength - this.bufferIndex) * 8 - (7 - this.bitIndex)) / this.bitsPerPixel;
                    if (this.rowLeft == 0 || maxPixelsCount == 0)
                    {
                        if (this.rowLeft == 0 && (this.bitIndex != 7))
                        {
                            ++this.bufferIndex;
                        }

                        // Byte-wise de-interleave: plane k takes bytes k, k+n, k+2n and so on. For
                        // example, with 3 samples plane 1 takes bytes 1, 4 and 7.
                        var i2 = bitIndex;
                        var dstPos = 0;
                        while (i2 < clearBufferLength)
                        {
                            subb[dstPos++] = clearBuffer[i2];
                            i2 += bitsPerSample;
                        }

                        var bufferToProcess = subb;
                        var dpth = this.options.BitsPerSample[bitIndex];
                        // Bytes to hand over: tile pixels times this plane's depth, rounded up.
                        // For example, a 64×64 tile at 8 bits gives 4096.
                        var bufferToProcessIndex = (rowSize * dpth + 7) / 8;

                        if (this.needSubsampling)
                        {
                            // Only planes 1 and 2, the chroma planes, are resampled; plane 0
                            // passes through unchanged.
                            if (bitIndex == 1 || bitIndex == 2)
                            {
                                var nrows3 = rowSize / this.width;
                                var sb = new RasterLayout(this.options, this.width, nrows3);

                                bufferToProcess = sb.SubsampleChroma(subb);
                                bufferToProcessIndex = bufferToProcess.Length;
                            }
                        }

                        ReorderBytesIfNeeded(bufferToProcess, bufferToProcessIndex);
                        bufferProcessor.ProcessBuffer(bufferToProcess, bufferToProcessIndex);

                        UpdateBufferStatus(maxPixelsCount, bufferProcessor);
                    }
                }
            }
        }

        /// <summary>
        /// Called only at a flush, with the free pixel count from the caller. Either the row budget
        /// is spent (rowLeft 0) or the buffer is full (count 0); any other state throws.
        /// </summary>
        private void UpdateBufferStatus(long rowsLeft, IAdvancedBufferProcessor bufferProcessor)
        {
            if ((this.rowLeft != 0) && (rowsLeft != 0))
            {
                throw new InvalidOperationException("The buffer state is inconsistent.");
            }

            if (IsTiled())
            {
                // Tiled: each spent budget reports rowsPerStrip finished rows and reloads rowLeft
                // without lowering height. Resetting bufferIndex is left to the caller.
                if (this.rowLeft == 0)
                {
                    bufferProcessor.FinishRows(this.rowsPerStrip);
                    rowLeft = width * Math.Min(this.height, this.rowsPerStrip);
                    bitIndex = 7;
                    return;
                }

                // A partly written byte is moved to the front of the buffer so the next chunk
                // keeps filling it.
                if ((this.bufferIndex > 0) && (this.bufferIndex < rowsLeft) && (this.bitIndex < 7))
                {
                    this.buffer[0] = this.buffer[this.bufferIndex];
                }

                return;
            }

            if (this.rowLeft == 0)
            {
                // Striped: the last strip may be short. For example, height 10 with rowsPerStrip 4
                // finishes 4, 4 and then 2 rows, and rowLeft becomes width times the rows of the
                // next strip, or 0 after the last one.
                var finishedRows = Math.Min(this.height, this.rowsPerStrip);
                bufferProcessor.FinishRows(finishedRows);
                height -= finishedRows;
                rowLeft = width * Math.Min(this.height, this.rowsPerStrip);
                bitIndex = 7;
            }
            else if ((this.bufferIndex > 0) && (this.bufferIndex < rowsLeft) && (this.bitIndex < 7))
            {
                this.buffer[0] = this.buffer[this.bufferIndex];
            }

            // The next chunk writes from the start of the buffer again.
            this.bufferIndex = 0;
        }

        /// <summary>
        /// Swaps each byte pair in place when the first sample is 16 bits and the file is
        /// little-endian, so 0x34 0x12 becomes 0x12 0x34. Only BitsPerSample[0] is checked.
        /// </summary>
        private void ReorderBytesIfNeeded(byte[] buffer, int length)
        {
            if (this.options.BitsPerSample[0] == 16 && options.ByteOrder == TiffByteOrder.LittleEndian)
            {
                for (int pos = 0; pos < length; pos += 2)
                {
                    byte b = buffer[pos];
                    buffer[pos] = buffer[pos + 1];
                    buffer[pos + 1] = b;
                    continue;
                }
            }
        }
    }
}
