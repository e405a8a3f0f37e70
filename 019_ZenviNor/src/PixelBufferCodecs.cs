/*
 * Holds two nested pixel-buffer kinds. One stores rows of packed pixels of any bit depth in a byte
 * array; the other stores one int per pixel. Each copies a rectangular area between its own buffer
 * and a caller's array, with both positions found from their bounds. The Read methods copy out of
 * the stored buffer and the Write methods copy into it. The packed kind streams bits through a
 * long accumulator, so an area starting or ending inside a byte keeps the destination's
 * neighbouring bits.
 */
using System;

internal sealed partial class PixelBufferCodecs 
{
    private sealed partial class PackedPixelBuffer
       : PixelBufferCodecs.PixelBuffer
    {
        public PackedPixelBuffer(ZenviNor.Rectangle bounds, ZenviNor.PixelDataFormat pixelFormat) 
            : base(bounds)
        {
            format = pixelFormat;
            // Rows are rounded up to whole bytes with no further padding: 1 bit per pixel over 10
            // columns gives (10 + 7) / 8 = 2 bytes per row.
            int lineSize = (pixelFormat.BitsPerPixel * bounds.Width + 7) / 8;
            stride = lineSize;
            buffer = new byte[bounds.Height * lineSize];
        }

        public ZenviNor.PixelDataFormat GetFormat()
        {
            ZenviNor.PixelDataFormat result = format;   return result;
        }

        /// <summary>
        /// Copies out of the stored buffer into data, whose row length comes from
        /// settings.LineSize.
        /// </summary>
        protected override void ReadRaw(byte[] data, ZenviNor.Rectangle dataBounds, ZenviNor.RawDataSettings settings, ZenviNor.Rectangle area)
        {
            CopyBits(data, settings.LineSize, dataBounds, buffer, stride, GetBounds(), 
                area, format
                );
        }

        /// <summary>
        /// The argument order is the reverse of ReadRaw, so here data is the source and the stored
        /// buffer the destination.
        /// </summary>
        protected override void WriteRaw(byte[] data, int dataStride, ZenviNor.Rectangle dataBounds, ZenviNor.Rectangle area)
        {
            CopyBits(buffer, stride, GetBounds(), data, dataStride, dataBounds, 
                area, format
                );
        }

        /// <summary>
        /// Byte offsets are taken relative to each array's own bounds, but the bit position inside
        /// the first byte comes from area.Left alone and applies to both arrays.
        /// </summary>
        private static void CopyBits(byte[] destination, int destinationStride, ZenviNor.Rectangle destinationBounds, 
            byte[] source, int sourceStride, ZenviNor.Rectangle sourceBounds, ZenviNor.Rectangle area, 
            ZenviNor.PixelDataFormat pixelFormat)
        {
            int mask;
            long accumulator = 0;
            int bitsPerPixel = pixelFormat.BitsPerPixel;
            
            int bitsInAccumulator;
            int destinationIndex;
            int sourceIndex;
            int leadingBits;
            int remainingBits;

            int firstBit = area.Left * bitsPerPixel;
            int bitCount = area.Width * bitsPerPixel;
            
            int destinationColumn = (area.Left - destinationBounds.Left) * bitsPerPixel / 8;

            int destinationOffset = (area.Top - destinationBounds.Top) * destinationStride + destinationColumn;

            int sourceColumn = (area.Left - sourceBounds.Left) * bitsPerPixel / 8;

            int sourceOffset = (area.Top - sourceBounds.Top) * sourceStride + sourceColumn;
            
            int row = area.Top;
        
            while (row < area.Bottom)
            {
                sourceIndex = sourceOffset;
                destinationIndex = destinationOffset;
                bitsInAccumulator = 0;

                accumulator = 0L;
                leadingBits = firstBit % 8;
                bool hasLeadingBits = leadingBits != 0;
                
                remainingBits = bitCount;
                // The first destination byte keeps its top leadingBits bits and takes the rest
                // from the source byte. For example, leadingBits 3 keeps the bits under 0xE0 and
                // copies those under 0x1F.
                if (hasLeadingBits)
                {
                    byte existing = destination[destinationIndex];
                    mask = ~((1 << 8 - leadingBits) - 1);
                    accumulator = existing & mask;
                    mask = ~mask;
                    accumulator |= (uint)(source[sourceIndex++] & mask);
                    accumulator <<= 24;
                    bitsInAccumulator = 8;
                    remainingBits -= 8 - leadingBits;
                    // If the area ends inside this first byte, only the bits it really covers are
                    // counted, and the trailing merge below writes the byte.
                    if (remainingBits < 0)
                    {
                        bitsInAccumulator += remainingBits;
                    }
                }
                
                // Example: 1 bit per pixel, area.Left 3 and width 10 keep 3 destination bits and
                // copy 5. The next source byte adds 8 bits, of which 5 count. One whole byte is
                // written, and the last 5 bits are merged above 3 kept bits.
                while (remainingBits > 0)
                {
                    // Each byte is placed just below the bits already held. The uint cast stops a
                    // byte shifted into bits 24..31 from sign-extending into the long.
                    accumulator |= (uint)(source[sourceIndex++] << 24 - bitsInAccumulator);
                    remainingBits -= 8;
                    bitsInAccumulator += 8;

                    bool overshot = remainingBits < 0;
                    if (overshot)
                    {
                        bitsInAccumulator += remainingBits;
                    }
                    
                    // Whole bytes are written once more than 24 bits are held or the row is done,
                    // which leaves under 8 bits for the trailing merge.
                    bool mustFlush = bitsInAccumulator > 24 || !(remainingBits > 0);
                    if (mustFlush)
                    {
                        while (bitsInAccumulator >= 8)
                        {
                            destination[destinationIndex++] = (byte)(accumulator >> 24);
                            accumulator <<= 8;
                            bitsInAccumulator -= 8;
                        }
                    }
                }
                
                bool hasTrailingBits = bitsInAccumulator > 0;
                // A final partial byte replaces only its top bitsInAccumulator bits. For example,
                // 5 bits give keepMask 7, so the destination's low 3 bits survive.
                if (hasTrailingBits)
                {
                    int keepMask = (1 << 8 - bitsInAccumulator) - 1;
                    byte kept = (byte)(destination[destinationIndex] & keepMask);
                    keepMask = ~keepMask;
                    accumulator = accumulator >> 24 & keepMask;
                    accumulator |= kept;
                    destination[destinationIndex] = (byte)accumulator;
                }
                
                destinationOffset += destinationStride;
                sourceOffset += sourceStride;
                row++;
            }
        }
    }

    private sealed partial class ArgbPixelBuffer
       : PixelBufferCodecs.PixelBuffer
    {
        public ArgbPixelBuffer(ZenviNor.Rectangle bounds) 
            : base(bounds)
        {
            argbBuffer = new int[bounds.Width * bounds.Height];
        }

        protected override void ReadArgb(ZenviNor.Rectangle pixelsBounds, int[] pixels, ZenviNor.Rectangle area)
        {
            CopyRows(argbBuffer, GetBounds(), pixels, pixelsBounds, area);
        }

        protected override void WriteArgb(ZenviNor.Rectangle pixelsBounds, int[] pixels, ZenviNor.Rectangle area)
        {
            CopyRows(pixels, pixelsBounds, argbBuffer, GetBounds(), 
                area
                );
        }

        private static void CopyRows(int[] source, ZenviNor.Rectangle sourceBounds, int[] destination, ZenviNor.Rectangle destinationBounds, ZenviNor.Rectangle area)
        {
            int sourceIndex;
            int destinationIndex;
            int row;
            int sourceWidth = sourceBounds.Width;

            int destinationWidth = destinationBounds.Width;

            int areaWidth = area.Width;
            
            // Start indexes are measured from each array's own bounds, and each row advances by
            // that array's full width. For example, area (2, 1, 3, 2) in bounds (0, 0, 10, 5)
            // starts at 1 * 10 + 2 = 12.
            sourceIndex = (area.Top - sourceBounds.Top) * sourceBounds.Width + (area.Left - sourceBounds.Left);
            destinationIndex = (area.Top - destinationBounds.Top) * destinationBounds.Width + (area.Left - destinationBounds.Left);
            bool hasColumns = areaWidth > 0;
            if (hasColumns)
            {
                row = area.Top;
                
                while (row < area.Bottom)
                {
                    Array.Copy(source, sourceIndex, destination, destinationIndex, areaWidth);
                    sourceIndex += sourceWidth;
                    destinationIndex += destinationWidth;
                    row++;
                }
            }
        }
    }
}
