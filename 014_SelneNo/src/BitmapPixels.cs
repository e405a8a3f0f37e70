/*
 * Copies pixels between a GDI+ Bitmap and a flat int array of 32-bit ARGB values, one int per
 * pixel in row-major order. ReadPixels and WritePixels each lock the requested rectangle with
 * LockBits and rebase the rectangle to the locked region's origin. They then convert every pixel
 * according to the bitmap's PixelFormat through unsafe pointer arithmetic on Scan0, and unlock in
 * a finally block. The pixel at column x, row y of the region sits at index y × Width + x, so the
 * array needs at least Width × Height entries. Reading covers indexed, 16-, 24-, 32-, 48- and
 * 64-bit formats; writing handles only the 24-, 32-, 48- and 64-bit cases and stores nothing for
 * any other format.
 */
using System.Drawing;
using System.Security;

[SecuritySafeCritical]
internal static class BitmapPixels {
    /// <summary>
    /// Reads the whole bitmap by passing a rectangle from (0, 0) to its full Width and Height, so
    /// data needs Width × Height entries.
    /// </summary>
    internal static void ReadPixels(Bitmap bitmap, int[] data) {
        ReadPixels(bitmap, data, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
    }
    /// <summary>
    /// Converts each ARGB int in data to the bitmap's native layout and stores it in rect, which is
    /// given in bitmap coordinates; data holds rect.Width entries per row, row after row.
    /// </summary>
    internal unsafe static void WritePixels(Bitmap bitmap, int[] data, Rectangle rect) {
        // lockRect keeps the caller's position for LockBits. rect is then rebased to (0, 0)
        // because Scan0 points at the top-left of the locked region, so every offset below is
        // relative to that region.
        Rectangle lockRect = new Rectangle(rect.X, rect.Y, rect.Width, rect.Height);
        rect = new Rectangle(0, 0, lockRect.Width, lockRect.Height);
        System.Drawing.Imaging.ImageLockMode lockMode = System.Drawing.Imaging.ImageLockMode.ReadWrite;
        if (bitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format24bppRgb || (bitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format1bppIndexed && (rect.Left % 32 != 0 || rect.Right % 32 != 0 && rect.Right < bitmap.Width)) || bitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format4bppIndexed && (rect.Left % 8 != 0 || rect.Right % 8 != 0 && rect.Right < bitmap.Width)) {
            lockMode = System.Drawing.Imaging.ImageLockMode.ReadWrite;
        }
        // Locking in the bitmap's own pixel format keeps the bytes in their native layout, which
        // each case below encodes by hand.
        System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(lockRect, lockMode, bitmap.PixelFormat);
        try {
            // Scan0 is the first byte of the locked region's top row; each further row starts
            // Stride bytes later.
            byte* scan0 = (byte*)bitmapData.Scan0.ToPointer();
            switch (bitmap.PixelFormat) {
                case System.Drawing.Imaging.PixelFormat.Format24bppRgb: {
                        // Each pixel is stored as a 4-byte int at its 3-byte position, which
                        // touches the byte just after the pixel. When Stride is a multiple of 3
                        // and the lock ends at the bitmap's bottom-right corner, the last row is
                        // held back from the main loop. Its final pixel is then written byte by
                        // byte, so that store does not reach past the pixel's own three bytes.
                        bool strideAligned = bitmapData.Stride % 3 == 0;
                        int endY = rect.Bottom;
                        bool lastRowSeparate = false;
                        if (strideAligned && lockRect.Bottom == bitmap.Height && lockRect.Right == bitmap.Width) {
                            lastRowSeparate = true;
                            endY--;
                        }
                        int y;
                        for (y = rect.Top; y < endY; y++) {
                            int rowStart = (y - rect.Top) * rect.Width;
                            int rowOffset = y * bitmapData.Stride;
                            int index = rowStart;
                            int x;
                            for (x = rect.Left; x < rect.Right; x++) {
                                // Read little-endian, the int at offset holds blue, green and red
                                // in its low 24 bits and the following byte on top. The mask keeps
                                // the new RGB, and byte 3 is read back and restored so the
                                // neighbouring byte is unchanged; e.g. data 0x00112233 stores 33,
                                // 22, 11 and leaves the fourth byte as it was.
                                int offset = x * 3 + rowOffset;
                                int pixel = data[index++];
                                pixel &= 16777215;
                                pixel |= (scan0 + offset)[3] << 24;
                                *(int*)(scan0 + offset) = pixel;
                            }
                        }
                        // Returning inside try still runs the finally, so the bitmap is unlocked.
                        if (!lastRowSeparate) {
                            return;
                        }
                        // In the held-back last row, every pixel except the final one uses the
                        // same 4-byte store.
                        int lastRowStart = (endY - rect.Top) * rect.Width;
                        int lastRowOffset = endY * bitmapData.Stride;
                        int lastIndex = lastRowStart;
                        int lastX = rect.Right - 1;
                        int column;
                        for (column = rect.Left; column < lastX; column++) {
                            int columnOffset = column * 3 + lastRowOffset;
                            int columnPixel = data[lastIndex++];
                            columnPixel &= 16777215;
                            columnPixel |= (scan0 + columnOffset)[3] << 24;
                            *(int*)(scan0 + columnOffset) = columnPixel;
                        }
                        // The final pixel is split into red, green and blue bytes and written in
                        // blue, green, red order, touching only its own three bytes.
                        int lastPixel = data[lastIndex];
                        byte red = (byte)(lastPixel >> 16);
                        byte green = (byte)(lastPixel >> 8);
                        byte blue = (byte)lastPixel;
                        int pixelOffset = lastX * 3 + lastRowOffset;
                        scan0[pixelOffset++] = blue;
                        scan0[pixelOffset++] = green;
                        scan0[pixelOffset] = red;
                        break;
                    }
                // The int is stored as it is, so memory gets blue, green, red and the int's top
                // byte in the fourth slot.
                case System.Drawing.Imaging.PixelFormat.Format32bppRgb: {
                        int y;
                        for (y = rect.Top; y < rect.Bottom; y++) {
                            int rowStart = (y - rect.Top) * rect.Width;
                            int rowOffset = y * bitmapData.Stride;
                            int index = rowStart;
                            int x;
                            for (x = rect.Left; x < rect.Right; x++) {
                                int pixel = data[index++];
                                *(int*)(scan0 + x * 4 + rowOffset) = pixel;
                            }
                        }
                        break;
                    }
                // Uses the same store as the other 32-bit case but with running counters: rowStart
                // advances by rect.Width in data and rowOffset by Stride in the bitmap each row,
                // giving the same indexes as the multiplied form. No premultiplication is applied
                // for PArgb.
                case System.Drawing.Imaging.PixelFormat.Format32bppPArgb:
                case System.Drawing.Imaging.PixelFormat.Format32bppArgb: {
                        int stride = bitmapData.Stride;
                        int rowStart = 0;
                        int rowOffset = rect.Top * stride;
                        int y;
                        for (y = rect.Top; y < rect.Bottom; y++) {
                            int index = rowStart;
                            int x;
                            for (x = rect.Left; x < rect.Right; x++) {
                                int pixel = data[index++];
                                *(int*)(scan0 + x * 4 + rowOffset) = pixel;
                            }
                            rowStart += rect.Width;
                            rowOffset += stride;
                        }
                        break;
                    }
                // Each 8-bit channel is widened to 16 bits by multiplying by 257, which maps 0 to
                // 0 and 255 to 65535 (128 becomes 32896). The three ushorts go in blue, green, red
                // order at 6 bytes per pixel, and the alpha byte of data is dropped.
                case System.Drawing.Imaging.PixelFormat.Format48bppRgb: {
                        int y;
                        for (y = rect.Top; y < rect.Bottom; y++) {
                            int rowStart = (y - rect.Top) * rect.Width;
                            int rowOffset = y * bitmapData.Stride;
                            int index = rowStart;
                            int x;
                            for (x = rect.Left; x < rect.Right; x++) {
                                int pixel = data[index++];
                                int offset = x * 6 + rowOffset;
                                int red = pixel >> 16 & 255;
                                int green = pixel >> 8 & 255;
                                int blue = pixel & 255;
                                *(ushort*)(scan0 + offset) = (ushort)(blue * 257);
                                *(ushort*)(scan0 + offset + 2) = (ushort)(green * 257);
                                *(ushort*)(scan0 + offset + 4) = (ushort)(red * 257);
                            }
                        }
                        break;
                    }
                // All four channels are widened by 257 and packed into one 64-bit value with alpha
                // in the top 16 bits and blue in the bottom 16, so memory holds blue, green, red,
                // alpha. The 257L literals keep the shifts in 64-bit arithmetic; an int shift by
                // 32 or 48 would not place the channel.
                case System.Drawing.Imaging.PixelFormat.Format64bppPArgb:
                case System.Drawing.Imaging.PixelFormat.Format64bppArgb: {
                        int y;
                        for (y = rect.Top; y < rect.Bottom; y++) {
                            int rowStart = (y - rect.Top) * rect.Width;
                            int rowOffset = y * bitmapData.Stride;
                            int index = rowStart;
                            int x;
                            for (x = rect.Left; x < rect.Right; x++) {
                                int pixel = data[index++];
                                int alpha = pixel >> 24 & 255;
                                int red = pixel >> 16 & 255;
                                int green = pixel >> 8 & 255;
                                int blue = pixel & 255;
                                long value = alpha * 257L << 48 | red * 257L << 32 | green * 257L << 16 | blue * 257L;
                                *(long*)(scan0 + x * 8 + rowOffset) = value;
                            }
                        }
                        break;
                    }
            }
        }
        finally {
            // Unlocking in finally releases the lock even when a store throws, such as on an
            // out-of-range data index.
            bitmap.UnlockBits(bitmapData);
        }
    }
    /// <summary>
    /// Fills data with one ARGB int per pixel of rect, given in bitmap coordinates, row after row
    /// with rect.Width entries per row; the bitmap is locked read-only.
    /// </summary>
    internal unsafe static void ReadPixels(Bitmap bitmap, int[] data, Rectangle rect) {
        Rectangle lockRect = new Rectangle(rect.X, rect.Y, rect.Width, rect.Height);
        rect = new Rectangle(0, 0, lockRect.Width, lockRect.Height);
        System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(lockRect, System.Drawing.Imaging.ImageLockMode.ReadOnly, bitmap.PixelFormat);
        // For indexed formats the palette's Color entries are turned into ARGB ints once, so each
        // pixel costs one array lookup. palette stays null for the other formats, which never use
        // it.
        int[] palette = null;
        if ((bitmap.PixelFormat & System.Drawing.Imaging.PixelFormat.Indexed) == System.Drawing.Imaging.PixelFormat.Indexed) {
            Color[] entries = bitmap.Palette.Entries;
            palette = new int[entries.Length];
            int i;
            for (i = 0; i < entries.Length; i++) {
                palette[i] = entries[i].ToArgb();
            }
        }
        try {
            // Pinning data lets the cases write through buffer with plain pointer stores, so data
            // must hold at least rect.Width × rect.Height ints; nothing here checks its length.
            fixed (int* buffer = data) {
                byte* scan0 = (byte*)bitmapData.Scan0.ToPointer();
                switch (bitmap.PixelFormat) {
                    case System.Drawing.Imaging.PixelFormat.Format1bppIndexed: {
                            // Pixels are read from 32-bit words loaded little-endian, so byte k of
                            // a word sits at bits 8k to 8k+7, and bit 7 of each byte is its
                            // leftmost pixel. locX32 is the byte offset of the word holding
                            // rect.Left, and locByte/locBit give that pixel's byte and bit.
                            // rightByte/rightBit mark the position just past the last pixel, where
                            // the walk stops; since rect was rebased, Left is zero and each row
                            // starts at bit 7 of byte 0.
                            int locX32 = rect.Left / 32 * 4;
                            int locByte = rect.Left / 8;
                            int locBit = 7 - rect.Left % 8;
                            int rightByte = rect.Right / 8;
                            int rightBit = 7 - rect.Right % 8;
                            int stride = bitmapData.Stride;
                            int bits1;
                            for (bits1 = rect.Top; bits1 < rect.Bottom; bits1++) {
                                int addr = bits1 * stride;
                                int bits = *(int*)(scan0 + locX32 + addr);
                                int byteIdx = locByte;
                                int bitIdx = locBit;
                                int bitsOffs = byteIdx % 4 * 8;
                                int pBufPoint = (bits1 - rect.Top) * rect.Width;
                                // Example: width 10 gives rightByte 1 and rightBit 5, so bits 7 to
                                // 0 of byte 0 yield eight pixels, bits 7 and 6 of byte 1 yield two
                                // more, and the walk stops at byte 1, bit 5.
                                while (byteIdx != rightByte || bitIdx != rightBit) {
                                    // bitsOffs selects the byte inside the loaded word and bitIdx
                                    // the bit inside that byte; the mask keeps one bit as the
                                    // palette index, 0 or 1.
                                    int palIdx = bits >> bitsOffs + bitIdx;
                                    palIdx &= (1 << 1) - 1;
                                    buffer[pBufPoint++] = palette[palIdx];
                                    bitIdx--;
                                    // After bit 0 the walk moves to bit 7 of the next byte. At a
                                    // 4-byte boundary bitsOffs wraps to 0 and the next word is
                                    // loaded, unless that position is already the end, so no new
                                    // word is fetched once the row is done.
                                    if (bitIdx < 0) {
                                        bitIdx = 7;
                                        byteIdx++;
                                        bitsOffs = byteIdx % 4 * 8;
                                        if (bitsOffs == 0) {
                                            bool needNextInt = byteIdx != rightByte || bitIdx != rightBit;
                                            if (needNextInt) {
                                                bits = *(int*)(scan0 + byteIdx + addr);
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    case System.Drawing.Imaging.PixelFormat.Format4bppIndexed: {
                            // Each byte holds two pixels: an even column uses the high nibble
                            // (bitIdx 4) and an odd one the low nibble (bitIdx 0), read from
                            // little-endian words as in the 1-bit case. locX8 is the offset of the
                            // word holding rect.Left, eight pixels per 4 bytes. For example, width
                            // 3 gives right8 1 and rightBit 0, so the walk visits byte 0 nibbles 4
                            // and 0, then byte 1 nibble 4, and stops.
                            int locX8 = rect.Left / 8 * 4;
                            int locByte = rect.Left / 2;
                            int locBit = 4 - rect.Left % 2 * 4;
                            int right8 = rect.Right / 2;
                            int rightBit = 4 - rect.Right % 2 * 4;
                            int bits1;
                            for (bits1 = rect.Top; bits1 < rect.Bottom; bits1++) {
                                int bits;
                                int byteIdx = locByte;
                                int bitIdx = locBit;
                                int bitsOffs = byteIdx % 4 * 8;
                                int addr = bits = bits1 * bitmapData.Stride;
                                bits = *(int*)(scan0 + locX8 + bits);
                                int pBufPoint = (bits1 - rect.Top) * rect.Width;
                                while (byteIdx != right8 || bitIdx != rightBit) {
                                    int palIdx = bits >> bitsOffs + bitIdx;
                                    // The mask keeps four bits, giving a palette index from 0 to
                                    // 15.
                                    palIdx &= (1 << 4) - 1;
                                    buffer[pBufPoint++] = palette[palIdx];
                                    bitIdx -= 4;
                                    if (bitIdx < 0) {
                                        bitIdx = 4;
                                        byteIdx++;
                                        bitsOffs = byteIdx % 4 * 8;
                                        if (bitsOffs == 0) {
                                            bool needNextInt = bitIdx != rightBit || byteIdx != right8;
                                            if (needNextInt) {
                                                bits = *(int*)(scan0 + byteIdx + addr);
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    case System.Drawing.Imaging.PixelFormat.Format8bppIndexed: {
                            int bits1;
                            for (bits1 = rect.Top; bits1 < rect.Bottom; bits1++) {
                                int addr = bits1 * bitmapData.Stride;
                                int pBufPoint = (bits1 - rect.Top) * rect.Width;
                                int byteIdx = pBufPoint;
                                int x;
                                for (x = rect.Left; x < rect.Right; x++) {
                                    // Each byte at x + addr is a palette index, looked up
                                    // directly.
                                    byte palIdx = (scan0 + x)[addr];
                                    buffer[byteIdx++] = palette[palIdx];
                                }
                            }
                            break;
                        }
                    // Each 5-bit channel (red at bits 10–14, green 5–9, blue 0–4) is scaled to
                    // 0–255 by 255/31 and rounded, so 31 gives 255 and 16 gives 132, and alpha is
                    // set opaque. The masks discard the sign bits that loading the pixel as a
                    // short can spread into the high bits.
                    case System.Drawing.Imaging.PixelFormat.Format16bppRgb555: {
                            int y;
                            for (y = rect.Top; y < rect.Bottom; y++) {
                                int pBufPoint = (y - rect.Top) * rect.Width;
                                int addr = y * bitmapData.Stride;
                                int pBuf = pBufPoint;
                                int x;
                                for (x = rect.Left; x < rect.Right; x++) {
                                    short bits = *(short*)(scan0 + x * 2 + addr);
                                    int bits1 = (int)((bits >> 10 & 31) * (255d / 31d) + 0.5);
                                    int bits2 = (int)((bits >> 5 & 31) * (255d / 31d) + 0.5);
                                    int bits3 = (int)((bits & 31) * (255d / 31d) + 0.5);
                                    bits3 = -16777216 | bits1 << 16 | bits2 << 8 | bits3;
                                    buffer[pBuf++] = bits3;
                                }
                            }
                            break;
                        }
                    // Works as in the 555 case, but red sits at bits 11–15 and green has 6 bits
                    // (5–10) scaled by 255/63, so 63 gives 255 and 32 gives 130.
                    case System.Drawing.Imaging.PixelFormat.Format16bppRgb565: {
                            int y;
                            for (y = rect.Top; y < rect.Bottom; y++) {
                                int pBufPoint = (y - rect.Top) * rect.Width;
                                int addr = y * bitmapData.Stride;
                                int pBuf = pBufPoint;
                                int x;
                                for (x = rect.Left; x < rect.Right; x++) {
                                    short bits = *(short*)(scan0 + x * 2 + addr);
                                    int bits1 = (int)((bits >> 11 & 31) * (255d / 31d) + 0.5);
                                    int bits2 = (int)((bits >> 5 & 63) * (255d / 63d) + 0.5);
                                    int bits3 = (int)((bits & 31) * (255d / 31d) + 0.5);
                                    bits3 = -16777216 | bits1 << 16 | bits2 << 8 | bits3;
                                    buffer[pBuf++] = bits3;
                                }
                            }
                            break;
                        }
                    case System.Drawing.Imaging.PixelFormat.Format16bppArgb1555: {
                            int y;
                            for (y = rect.Top; y < rect.Bottom; y++) {
                                int pBufPoint = (y - rect.Top) * rect.Width;
                                int addr = y * bitmapData.Stride;
                                int pBuf = pBufPoint;
                                int x;
                                for (x = rect.Left; x < rect.Right; x++) {
                                    short bits = *(short*)(scan0 + x * 2 + addr);
                                    // The top bit decides alpha: when set the pixel gets opaque
                                    // 0xFF000000, when clear alpha is 0. The three 5-bit channels
                                    // are scaled as in the 555 case.
                                    int bits1 = bits >> 0 & 32768;
                                    if (bits1 == 0) {
                                        bits1 = 0;
                                    }
                                    else {
                                        bits1 = -16777216;
                                    }
                                    int bits2 = (int)((bits >> 10 & 31) * (255d / 31d) + 0.5);
                                    int bits3 = (int)((bits >> 5 & 31) * (255d / 31d) + 0.5);
                                    int bits4 = (int)((bits & 31) * (255d / 31d) + 0.5);
                                    bits1 |= bits2 << 16 | bits3 << 8 | bits4;
                                    buffer[pBuf++] = bits1;
                                }
                            }
                            break;
                        }
                    case System.Drawing.Imaging.PixelFormat.Format16bppGrayScale: {
                            int y;
                            for (y = rect.Top; y < rect.Bottom; y++) {
                                int pBufPoint = (y - rect.Top) * rect.Width;
                                int addr = y * bitmapData.Stride;
                                int pBuf = pBufPoint;
                                int x;
                                for (x = rect.Left; x < rect.Right; x++) {
                                    // The 16-bit gray value is divided by 257 and rounded to 0–255
                                    // (65535 gives 255, 32896 gives 128), then copied into red,
                                    // green and blue with alpha opaque.
                                    int bits = (int)(*(ushort*)(scan0 + x * 2 + addr) / 257d + 0.5);
                                    int bits1 = -16777216 | bits << 16 | bits << 8 | bits;
                                    buffer[pBuf++] = bits1;
                                }
                            }
                            break;
                        }
                    case System.Drawing.Imaging.PixelFormat.Format24bppRgb: {
                            // Uses the same layout and corner condition as in WritePixels. Each
                            // pixel is read as a 4-byte int and its fourth byte, which belongs to
                            // the next pixel or the row tail, is replaced by opaque alpha. Under
                            // the condition, the final pixel of the last row is read as three
                            // single bytes so the read stays within its own bytes.
                            bool lastLine = bitmapData.Stride % 3 == 0;
                            int tYEnd = rect.Bottom;
                            bool redundantColumn = false;
                            if (lastLine && lockRect.Bottom == bitmap.Height && lockRect.Right == bitmap.Width) {
                                redundantColumn = true;
                                tYEnd--;
                            }
                            int y;
                            for (y = rect.Top; y < tYEnd; y++) {
                                int pBufPoint = (y - rect.Top) * rect.Width;
                                int addr = y * bitmapData.Stride;
                                int pBuf = pBufPoint;
                                int x;
                                for (x = rect.Left; x < rect.Right; x++) {
                                    int bits = *(int*)(scan0 + x * 3 + addr);
                                    bits |= -16777216;
                                    buffer[pBuf++] = bits;
                                }
                            }
                            if (!redundantColumn) {
                                break;
                            }
                            int pBufPoint1 = (tYEnd - rect.Top) * rect.Width;
                            int addr1 = tYEnd * bitmapData.Stride;
                            int pBuf1 = pBufPoint1;
                            int lastPixelX = rect.Right - 1;
                            int x1;
                            for (x1 = rect.Left; x1 < lastPixelX; x1++) {
                                int bits = *(int*)(scan0 + x1 * 3 + addr1);
                                bits |= -16777216;
                                buffer[pBuf1++] = bits;
                            }
                            // lastPixelX becomes a byte offset; bytes +2, +1 and +0 hold red,
                            // green and blue.
                            lastPixelX *= 3;
                            int red = (scan0 + lastPixelX + addr1)[2];
                            int green = (scan0 + lastPixelX + addr1)[1];
                            int blue = (scan0 + lastPixelX)[addr1];
                            int lastPixelValue = -16777216 | red << 16 | green << 8 | blue;
                            buffer[pBuf1] = lastPixelValue;
                            break;
                        }
                    // The fourth byte is discarded and replaced by opaque alpha.
                    case System.Drawing.Imaging.PixelFormat.Format32bppRgb: {
                            int y;
                            for (y = rect.Top; y < rect.Bottom; y++) {
                                int pBufPoint = (y - rect.Top) * rect.Width;
                                int addr = y * bitmapData.Stride;
                                int pBuf = pBufPoint;
                                int x;
                                for (x = rect.Left; x < rect.Right; x++) {
                                    int v = *(int*)(scan0 + x * 4 + addr);
                                    v |= -16777216;
                                    buffer[pBuf++] = v;
                                }
                            }
                            break;
                        }
                    // Stored ints are copied unchanged, so PArgb pixels come back still
                    // premultiplied.
                    case System.Drawing.Imaging.PixelFormat.Format32bppPArgb:
                    case System.Drawing.Imaging.PixelFormat.Format32bppArgb: {
                            int y;
                            for (y = rect.Top; y < rect.Bottom; y++) {
                                int pBufPoint = (y - rect.Top) * rect.Width;
                                int addr = y * bitmapData.Stride;
                                int pBuf = pBufPoint;
                                int x;
                                for (x = rect.Left; x < rect.Right; x++) {
                                    int v = *(int*)(scan0 + x * 4 + addr);
                                    buffer[pBuf++] = v;
                                }
                            }
                            break;
                        }
                    // Each 16-bit channel is divided by 257 and rounded, reversing the widening in
                    // WritePixels. Red is at byte +4, green at +2 and blue at +0, and alpha is set
                    // opaque.
                    case System.Drawing.Imaging.PixelFormat.Format48bppRgb: {
                            int y;
                            for (y = rect.Top; y < rect.Bottom; y++) {
                                int pBufPoint = (y - rect.Top) * rect.Width;
                                int addr = y * bitmapData.Stride;
                                int pBuf = pBufPoint;
                                int x;
                                for (x = rect.Left; x < rect.Right; x++) {
                                    int bits = (int)(*(ushort*)(scan0 + x * 6 + addr + 4) / 257d + 0.5);
                                    int bits1 = (int)(*(ushort*)(scan0 + x * 6 + addr + 2) / 257d + 0.5);
                                    int bits2 = (int)(*(ushort*)(scan0 + x * 6 + addr) / 257d + 0.5);
                                    int bits3 = -16777216 | bits << 16 | bits1 << 8 | bits2;
                                    buffer[pBuf++] = bits3;
                                }
                            }
                            break;
                        }
                    // Four 16-bit channels, alpha at +6 down to blue at +0, are each narrowed by
                    // 257 and repacked into one ARGB int.
                    case System.Drawing.Imaging.PixelFormat.Format64bppPArgb:
                    case System.Drawing.Imaging.PixelFormat.Format64bppArgb: {
                            int y;
                            for (y = rect.Top; y < rect.Bottom; y++) {
                                int pBufPoint = (y - rect.Top) * rect.Width;
                                int addr = y * bitmapData.Stride;
                                int pBuf = pBufPoint;
                                int x;
                                for (x = rect.Left; x < rect.Right; x++) {
                                    int bits = (int)(*(ushort*)(scan0 + x * 8 + addr + 6) / 257d + 0.5);
                                    int bits1 = (int)(*(ushort*)(scan0 + x * 8 + addr + 4) / 257d + 0.5);
                                    int bits2 = (int)(*(ushort*)(scan0 + x * 8 + addr + 2) / 257d + 0.5);
                                    int bits3 = (int)(*(ushort*)(scan0 + x * 8 + addr) / 257d + 0.5);
                                    int bits4 = bits << 24 | bits1 << 16 | bits2 << 8 | bits3;
                                    buffer[pBuf++] = bits4;
                                }
                            }
                            break;
                        }
                }
            }
        }
        finally {
            // Unlocking runs in finally, so the bitmap is released even when a case throws.
            bitmap.UnlockBits(bitmapData);
        }
    }
}
